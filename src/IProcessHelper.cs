/*
 * Finds a running process by name, or starts one from a path.
 */
using System.Diagnostics;

namespace ZalriLio.SqlPrompt.SqlHistory.Client
{
    internal interface IProcessHelper
    {
        Process GetRunning(string processName);
        Process Start(string path, string arguments);
    }
}
