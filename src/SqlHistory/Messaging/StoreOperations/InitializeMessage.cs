/*
 * Registers a client with the server by its Guid and names the tab history and SQL history files
 * to write to; a ShutdownMessage with that Guid unregisters it.
 */
using System;

namespace ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations
{
    [Serializable]
    public sealed class InitializeMessage
    {
        public InitializeMessage(Guid clientId, string tabHistoryFilePath, string sqlHistoryFilePath)
        {
            ClientId = clientId;
            TabHistoryFilePath = tabHistoryFilePath;
            SqlHistoryFilePath = sqlHistoryFilePath;
        }

        public Guid ClientId { get; }
        public string TabHistoryFilePath { get; }
        public string SqlHistoryFilePath { get; }
    }
}
