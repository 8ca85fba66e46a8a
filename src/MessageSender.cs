/*
 * Sends each operation to the history server over its own named pipe connection on a fixed
 * identifier. The type is logged at debug level, the operation is written, and the stream is then
 * disposed.
 */
using JetBrains.Annotations;
using ZalriLio.SqlPrompt.Logging;
using ZalriLio.SqlPrompt.SqlHistory.Messaging;
using ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations;

namespace ZalriLio.SqlPrompt.SqlHistory.Client
{
    internal sealed class MessageSender : IMessageSender
    {
        /// <summary>
        /// BackgroundProcess also passes this value to the server as its start arguments.
        /// </summary>
        public const string OperationPipeIdentifier = "41C6F9CE-EDEE-4971-9975-4B0CF3C27175";
        
        [NotNull]
        private readonly ILog _logger;
        
        [NotNull]
        private readonly INamedPipeClientStreamFactory _clientStreamFactory;

        public MessageSender([NotNull] ILog logger, [NotNull] INamedPipeClientStreamFactory clientStreamFactory)
        {
            _logger = logger;
            _clientStreamFactory = clientStreamFactory;
        }
        
        public void Send(Operation operation)
        {
            _logger.Debug($"Sending operation to server: {operation.Type}");
            
            // A new connection for each operation; a failed or timed-out connect throws out of
            // Send to its caller.
            using (var stream = _clientStreamFactory.Create(OperationPipeIdentifier))
            {
                stream.Write(operation);
            }
        }
    }
}
