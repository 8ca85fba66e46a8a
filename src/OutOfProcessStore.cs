/*
 * Implements the store and the star updater by turning each call into an operation message for the
 * history server. Every public method builds an Operation with its own type and payload and hands
 * it to Send. Send queues a task on the default scheduler that first makes sure the server is
 * running and then writes the message. Calls therefore return at once, give no result or error
 * back, and operations sent from separate calls may reach the server in any order.
 */
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations;
using ZalriLio.SqlPrompt.SqlHistory.Storage.Api;

namespace ZalriLio.SqlPrompt.SqlHistory.Client
{
    internal sealed class OutOfProcessStore : IStore, ITemporaryTabHistoryStarUpdater
    {
        [NotNull]
        private readonly IMessageSender _messageSender;
        
        [NotNull]
        private readonly IBackgroundProcess _backgroundProcess;

        public OutOfProcessStore(
            [NotNull] IMessageSender messageSender,
            [NotNull] IBackgroundProcess backgroundProcess)
        {
            _messageSender = messageSender;
            _backgroundProcess = backgroundProcess;
        }
        
        public void AddFullRevision(
            [NotNull] string path,
            [NotNull] string contents,
            [NotNull] string name,
            [CanBeNull] SqlHistoryConnection connection,
            SaveReason saveReason)
        {
            var operation = new Operation(
                OperationType.FullRevision,
                new FullRevisionMessage(path, contents, name, connection, saveReason));
            Send(operation);
        }

        public void AddContentsRevision(string path, string contents, SaveReason saveReason)
        {
            var operation = new Operation(
                OperationType.ContentsRevision,
                new ContentsRevisionMessage(path, contents, saveReason));
            Send(operation);
        }

        public void Rename(
            [NotNull] string oldPath,
            [NotNull] string newPath,
            [NotNull] string name,
            [CanBeNull] SqlHistoryConnection connection)
        {
            var operation = new Operation(
                OperationType.RenameMessage,
                new RenameMessage(oldPath, newPath, name, connection));
            Send(operation);
        }

        public void Delete(string path)
        {
            var operation = new Operation(
                OperationType.DeleteMessage,
                new DeleteMessage(path));
            Send(operation);
        }

        /// <summary>
        /// Uses the same queued path as the store methods, so starring also restarts a server that
        /// has gone.
        /// </summary>
        public void SetStarredState(string path, bool starred)
        {
            var operation = new Operation(
                OperationType.SetStarredMessage,
                new StarredStateMessage(path, starred));
            Send(operation);
        }

        /// <summary>
        /// EnsureProcessIsRunning runs before every write, so a server that has exited is started
        /// and initialized before it gets the operation; the lock inside BackgroundProcess keeps
        /// concurrent tasks from starting two servers.
        /// </summary>
        private void Send([NotNull] Operation operation)
        {
            Task.Factory.StartNew(
                () =>
                {
                    _backgroundProcess.EnsureProcessIsRunning();
                    // Runs after the server check in the same task, so it never reaches a server
                    // that this client has not yet initialized.
                    _messageSender.Send(operation);
                }, 
                CancellationToken.None, 
                TaskCreationOptions.None, 
                TaskScheduler.Default);
        }
    }
}
