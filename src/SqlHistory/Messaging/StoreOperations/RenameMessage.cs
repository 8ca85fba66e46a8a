/*
 * Serializable payload for a rename: the old and new paths plus the tab's name and connection,
 * which the server writes in that order.
 */
using System;
using ZalriLio.SqlPrompt.SqlHistory.Storage.Api;

namespace ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations
{
    [Serializable]
    public sealed class RenameMessage
    {
        public RenameMessage(string oldPath, string newPath, string name, SqlHistoryConnection connection)
        {
            OldPath = oldPath;
            NewPath = newPath;
            Name = name;
            Connection = connection;
        }

        public string OldPath { get; }
        public string NewPath { get; }
        public string Name { get; }
        public SqlHistoryConnection Connection { get; }
    }
}
