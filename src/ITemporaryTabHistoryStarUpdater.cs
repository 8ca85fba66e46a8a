/*
 * Lets callers set whether the item at a path is starred.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Client
{
    public interface ITemporaryTabHistoryStarUpdater
    {
        void SetStarredState(string path, bool starred);
    }
}
