/*
 * Names an Operation's payload kind; the server writes this name first on each line.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations
{
    public enum OperationType
    {
        InitializeMessage,
        ShutdownMessage,
        FullRevision,
        ContentsRevision,
        RenameMessage,
        DeleteMessage,
        SetStarredMessage
    }
}
