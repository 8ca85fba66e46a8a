using System;

namespace ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations
{
    /// <summary>
    /// What goes to the server over one connection: the message and its type.
    /// </summary>
    [Serializable]
    public sealed class Operation
    {
        public Operation(OperationType type, object message)
        {
            Type = type;
            Message = message;
        }

        public OperationType Type { get; }
        public object Message { get; }
    }
}
