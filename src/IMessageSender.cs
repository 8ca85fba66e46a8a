/*
 * Delivers one store operation to the history server.
 */
using ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations;

namespace ZalriLio.SqlPrompt.SqlHistory.Client
{
    internal interface IMessageSender
    {
        void Send(Operation operation);
    }
}
