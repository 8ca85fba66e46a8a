/*
 * Serializes each Operation with BinaryFormatter into memory before anything reaches the pipe, so
 * the payload's full size is known and logged first and the pipe gets the whole message in a
 * single call.
 */
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using JetBrains.Annotations;
using ZalriLio.SqlPrompt.Logging;
using ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations;

namespace ZalriLio.SqlPrompt.SqlHistory.Messaging
{
    /// <summary>
    /// Writes each operation to the pipe in one write, and disposes the pipe with itself.
    /// </summary>
    public sealed class NamedPipeStream : INamedPipeStream
    {
        [NotNull]
        private readonly ILog _logger;

        [NotNull]
        private readonly PipeStream _pipeStream;

        public NamedPipeStream([NotNull] ILog logger, [NotNull] PipeStream pipeStream)
        {
            _logger = logger;
            _pipeStream = pipeStream;
        }

        public void Write(Operation operation)
        {
            using (var buffer = new MemoryStream())
            {
                new BinaryFormatter().Serialize(buffer, operation);
                _logger.Debug($"Writing {buffer.Length} bytes to the pipe");
                // GetBuffer returns the MemoryStream's internal array, which can be longer than
                // the data, so only the first Length bytes are written.
                _pipeStream.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
            }
        }

        public void Dispose()
        {
            _pipeStream.Dispose();
        }
    }
}
