/*
 * Serializable payload for a revision that records only a file's contents and save reason, without
 * the name and connection a full revision carries.
 */
using System;
using ZalriLio.SqlPrompt.SqlHistory.Storage.Api;

namespace ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations
{
    [Serializable]
    public sealed class ContentsRevisionMessage
    {
        public ContentsRevisionMessage(string path, string contents, SaveReason saveReason)
        {
            Path = path;
            Contents = contents;
            SaveReason = saveReason;
        }

        public string Path { get; }
        public string Contents { get; }
        public SaveReason SaveReason { get; }
    }
}
