/*
 * Unregisters the client whose InitializeMessage had this Guid; the server exits once no client
 * remains.
 */
using System;

namespace ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations
{
    [Serializable]
    public sealed class ShutdownMessage
    {
        public ShutdownMessage(Guid clientId)
        {
            ClientId = clientId;
        }

        public Guid ClientId { get; }
    }
}
