using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;

namespace ZalriLio.SqlPrompt.SqlHistory.Client
{
    internal sealed class ProcessHelper : IProcessHelper
    {
        [CanBeNull]
        public Process GetRunning([NotNull] string processName)
        {
            // If several processes share the name, the first one the system lists is used and the
            // handles of the others are released.
            var processes = Process.GetProcessesByName(processName);
            foreach (var process in processes.Skip(1))
                process.Dispose();
            return processes.FirstOrDefault();
        }

        [NotNull]
        public Process Start([NotNull] string path, [NotNull] string arguments)
        {
            // Runs with shell execution and a hidden window, so no console window is shown when
            // the server starts.
            var startInfo = new ProcessStartInfo(path)
            {
                UseShellExecute = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                Arguments = arguments
            };
            
            return Process.Start(startInfo);
        }
    }
}
