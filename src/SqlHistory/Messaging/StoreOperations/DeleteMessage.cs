/*
 * Serializable payload naming the one path a delete operation applies to.
 */
using System;

namespace ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations
{
    [Serializable]
    public sealed class DeleteMessage
    {
        public DeleteMessage(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
