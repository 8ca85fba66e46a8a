// Stand-in for the history server, which is not part of this code. It takes one operation a
// connection on the pipe named by args[0] and appends it as a line (its type, then its message's
// values, tab-separated) to the SQL history file, or to the tab history file for a starred state,
// that the last initialize named. It ends when a shutdown leaves no initialized client.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations;
using ZalriLio.SqlPrompt.SqlHistory.Storage.Api;

internal static class Program
{
    private static void Main(string[] args)
    {
        var clients = new HashSet<Guid>();
        InitializeMessage files = null;
        var listening = Listen(args[0]);
        while (true)
        {
            listening.WaitForConnection();
            // The next instance listens before this one is read, so no queued connection is dropped.
            var connected = listening;
            listening = Listen(args[0]);
            Operation operation;
            using (connected)
                operation = (Operation)new BinaryFormatter().Deserialize(connected);

            if (operation.Message is InitializeMessage initialize)
            {
                clients.Add(initialize.ClientId);
                files = initialize;
            }
            if (operation.Message is ShutdownMessage shutdown)
                clients.Remove(shutdown.ClientId);

            if (files != null)
            {
                var values = operation.Message.GetType().GetProperties().Select(p => Format(p.GetValue(operation.Message)));
                File.AppendAllText(
                    operation.Type == OperationType.SetStarredMessage ? files.TabHistoryFilePath : files.SqlHistoryFilePath,
                    operation.Type + "\t" + string.Join("\t", values) + Environment.NewLine);
            }
            if (operation.Type == OperationType.ShutdownMessage && clients.Count == 0)
                return;
        }
    }

    private static NamedPipeServerStream Listen(string pipeName)
    {
        return new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
    }

    private static string Format(object value)
    {
        var connection = value as SqlHistoryConnection;
        return connection == null ? Convert.ToString(value) : connection.ServerName + "/" + connection.DatabaseName;
    }
}
