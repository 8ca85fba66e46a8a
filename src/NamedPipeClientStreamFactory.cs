using System;
using System.IO.Pipes;
using JetBrains.Annotations;
using ZalriLio.SqlPrompt.Logging;
using ZalriLio.SqlPrompt.SqlHistory.Messaging;

namespace ZalriLio.SqlPrompt.SqlHistory.Client
{
    internal sealed class NamedPipeClientStreamFactory : INamedPipeClientStreamFactory
    {
        [NotNull]
        private readonly ILog _logger;

        public NamedPipeClientStreamFactory([NotNull] ILog logger)
        {
            _logger = logger;
        }
        
        /// <summary>
        /// Blocks for up to ten seconds waiting for the server to accept the connection.
        /// </summary>
        public INamedPipeStream Create(string identifier)
        {
            var clientStream = new NamedPipeClientStream(
                ".",
                identifier,
                PipeDirection.InOut);
            
            const int connectionTimeoutInMs = 10000;
            clientStream.Connect(connectionTimeoutInMs);
            // Message mode can only be set after Connect, and it keeps each operation as one pipe
            // message. Only Windows has it (Mono on Linux throws); one operation a connection
            // loses nothing in byte mode.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                clientStream.ReadMode = PipeTransmissionMode.Message;
            return new NamedPipeStream(_logger, clientStream);
        }
    }
}
