/*
 * Binds the host's logger and file-system services alongside the client module's bindings, then
 * initializes the background process, sends store calls for two tabs, and shuts the process down.
 * The store and star-updater calls fall between Initialize and Shutdown.
 */
using System;
using System.Threading;
using Ninject;
using ZalriLio.SqlPrompt.Core.IO.FileSystem;
using ZalriLio.SqlPrompt.Core.IO.Storage;
using ZalriLio.SqlPrompt.Logging;
using ZalriLio.SqlPrompt.SqlHistory.Client;
using ZalriLio.SqlPrompt.SqlHistory.Storage.Api;

/// <summary>
/// Does the host's part: wires the client, records a few tab changes, and shuts the server down.
/// </summary>
internal static class Program
{
    private static void Main()
    {
        var kernel = new StandardKernel(new SqlHistoryClientModule());
        kernel.Bind<ILog>().To<ConsoleLog>();
        kernel.Bind<IDirectory>().To<FileSystemDirectory>();
        kernel.Bind<IFile>().To<FileSystemFile>();

        var backgroundProcess = kernel.Get<IBackgroundProcess>();
        backgroundProcess.Initialize();

        var store = kernel.Get<IStore>();
        var connection = new SqlHistoryConnection("localhost", "Sales");
        store.AddFullRevision("Tab1.sql", "SELECT 1", "Tab1", connection, SaveReason.Executed);
        // Tab2 is recorded with a null connection, unlike Tab1.
        store.AddFullRevision("Tab2.sql", "SELECT 2", "Tab2", null, SaveReason.AutoSaved);
        store.AddContentsRevision("Tab1.sql", "SELECT 10", SaveReason.Closed);
        // After this rename, the star and any later calls for this tab must use Orders.sql, not
        // Tab1.sql.
        store.Rename("Tab1.sql", "Orders.sql", "Orders", connection);
        kernel.Get<ITemporaryTabHistoryStarUpdater>().SetStarredState("Orders.sql", true);
        store.Delete("Tab2.sql");

        // Store calls return at once and run on tasks.
        Thread.Sleep(2000);
        backgroundProcess.Shutdown();
        // Prints the current version's folder under local application data.
        Console.WriteLine("History written to " + Options.GetOptionsFolderPath());
    }
}
