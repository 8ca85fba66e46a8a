using System;

namespace ZalriLio.SqlPrompt.SqlHistory.Storage.Api
{
    /// <summary>
    /// The server and database a tab is connected to.
    /// </summary>
    [Serializable]
    public sealed class SqlHistoryConnection
    {
        public SqlHistoryConnection(string serverName, string databaseName)
        {
            ServerName = serverName;
            DatabaseName = databaseName;
        }

        public string ServerName { get; }
        public string DatabaseName { get; }
    }
}
