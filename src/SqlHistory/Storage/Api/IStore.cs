/*
 * Records SQL history as full or contents-only revisions, renames and deletes of a path; the tests
 * show each call reaching the server as one operation.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Storage.Api
{
    public interface IStore
    {
        void AddFullRevision(string path, string contents, string name, SqlHistoryConnection connection, SaveReason saveReason);
        void AddContentsRevision(string path, string contents, SaveReason saveReason);
        void Rename(string oldPath, string newPath, string name, SqlHistoryConnection connection);
        void Delete(string path);
    }
}
