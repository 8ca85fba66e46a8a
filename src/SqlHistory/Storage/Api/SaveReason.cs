/*
 * Why a revision was saved; it travels with both revision messages.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Storage.Api
{
    public enum SaveReason
    {
        Executed,
        Closed,
        AutoSaved
    }
}
