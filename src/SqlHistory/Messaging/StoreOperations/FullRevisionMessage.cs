/*
 * Serializable payload for a revision that carries everything about a tab: its path, contents,
 * name, server and database connection, and why it was saved. The server writes the connection as
 * server/database.
 */
using System;
using ZalriLio.SqlPrompt.SqlHistory.Storage.Api;

namespace ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations
{
    [Serializable]
    public sealed class FullRevisionMessage
    {
        public FullRevisionMessage(string path, string contents, string name, SqlHistoryConnection connection, SaveReason saveReason)
        {
            Path = path;
            Contents = contents;
            Name = name;
            Connection = connection;
            SaveReason = saveReason;
        }

        public string Path { get; }
        public string Contents { get; }
        public string Name { get; }
        public SqlHistoryConnection Connection { get; }
        public SaveReason SaveReason { get; }
    }
}
