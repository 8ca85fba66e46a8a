/*
 * Lets callers start, keep alive and shut down the history server.
 */
namespace ZalriLio.SqlPrompt.SqlHistory.Client
{
    public interface IBackgroundProcess
    {
        void Initialize();
        void EnsureProcessIsRunning();
        void Shutdown();
    }
}
