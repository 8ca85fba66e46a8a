using System;

namespace ZalriLio.SqlPrompt.Logging
{
    /// <summary>
    /// Writes each message to the console behind its level.
    /// </summary>
    public sealed class ConsoleLog : ILog
    {
        public void Debug(string message)
        {
            Console.WriteLine("DEBUG " + message);
        }

        public void Info(string message)
        {
            Console.WriteLine("INFO " + message);
        }
    }
}
