/*
 * Finds or starts the history server process and sends it this client's id and database file
 * paths. Initialize and EnsureProcessIsRunning both hold _processLock while they look for a
 * running server, start one if none is found, and send an initialize message. Initialize always
 * sends that message, while EnsureProcessIsRunning sends it only when it started the server
 * itself. Shutdown sends a shutdown message carrying the client id and releases the process
 * handle.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using JetBrains.Annotations;
using ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations;

namespace ZalriLio.SqlPrompt.SqlHistory.Client
{
    internal sealed class BackgroundProcess : IBackgroundProcess
    {
        private const string _processName = "ZalriLio.SqlPrompt.SqlHistory.Server";

        [CanBeNull]
        private Process _process;

        [NotNull]
        private readonly IMessageSender _messageSender;

        [NotNull]
        private readonly IProcessHelper _processHelper;
        
        [NotNull]
        private readonly SqlHistoryFile _sqlHistoryFile;

        /// <summary>
        /// Generated once in the constructor and carried by both the initialize and the shutdown
        /// message of this instance.
        /// </summary>
        private readonly Guid _clientId;

        /// <summary>
        /// Held while the process is checked, started and initialized, so store operations on
        /// several tasks start and initialize one server.
        /// </summary>
        [NotNull]
        private readonly object _processLock = new object();
        
        public BackgroundProcess(
            [NotNull] IMessageSender messageSender,
            [NotNull] IProcessHelper processHelper,
            [NotNull] SqlHistoryFile sqlHistoryFile)
        {
            _messageSender = messageSender;
            _processHelper = processHelper;
            _sqlHistoryFile = sqlHistoryFile;
            _clientId = Guid.NewGuid();
        }

        public void Initialize()
        {
            lock (_processLock)
            {
                CreateProcessIfRequired();
                // Sent even when a server was already running, so a server started by someone else
                // still receives this client's id and file paths.
                SendInitializeOperation();
            }
        }

        public void EnsureProcessIsRunning()
        {
            lock (_processLock)
            {
                if (CreateProcessIfRequired())
                    SendInitializeOperation();
            }
        }

        private bool CreateProcessIfRequired()
        {
            // Any process with the server name counts as running, even one started by another
            // client, and it replaces the previously held handle, which is released.
            _process?.Dispose();
            _process = _processHelper.GetRunning(_processName);
            if (_process == null)
            {
                // The server executable is looked for beside this assembly; if the directory name
                // is null, combining with the empty string leaves a bare file name.
                var serverLocation = Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? String.Empty,
                    "ZalriLio.SqlPrompt.SqlHistory.Server.exe");
                _process = _processHelper.Start(serverLocation, MessageSender.OperationPipeIdentifier);
                // True tells EnsureProcessIsRunning that this server is new and has not yet been
                // sent an initialize message.
                return true;
            }

            return false;
        }

        private void SendInitializeOperation()
        {
            var operation = new Operation(
                OperationType.InitializeMessage,
                new InitializeMessage(_clientId,
                    _sqlHistoryFile.GetTabHistoryFilePath(),
                    _sqlHistoryFile.GetSqlHistoryFilePath()));
            _messageSender.Send(operation);
        }

        public void Shutdown()
        {
            var operation = new Operation(OperationType.ShutdownMessage, new ShutdownMessage(_clientId));
            _messageSender.Send(operation);
            
            // Only the handle is released; the server process is not killed here.
            _process?.Dispose();
        }
    }
}
