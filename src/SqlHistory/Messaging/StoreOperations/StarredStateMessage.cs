/*
 * Serializable payload setting whether the tab at a path is starred; the server writes it to the
 * tab history file.
 */
using System;

namespace ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations
{
    [Serializable]
    public sealed class StarredStateMessage
    {
        public StarredStateMessage(string path, bool starred)
        {
            Path = path;
            Starred = starred;
        }

        public string Path { get; }
        public bool Starred { get; }
    }
}
