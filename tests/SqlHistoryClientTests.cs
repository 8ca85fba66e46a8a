/*
 * Resolves the client through its Ninject module, with local application data redirected through
 * XDG_DATA_HOME into a fresh temporary folder. Each test drives IBackgroundProcess and IStore,
 * then reads the tab-separated lines the server process appends to SqlHistory.db and SavedTabs.db
 * in the version 10 options folder. Reads poll, because the server writes from its own process and
 * on its own schedule. Dispose kills any leftover server and deletes the folder, so each test
 * starts with no server and no files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Ninject;
using Xunit;
using ZalriLio.SqlPrompt.Core.IO.FileSystem;
using ZalriLio.SqlPrompt.Logging;
using ZalriLio.SqlPrompt.SqlHistory.Storage.Api;

namespace ZalriLio.SqlPrompt.SqlHistory.Client.Tests
{
    /// <summary>
    /// The client as a host runs it, against the stand-in server, in an options folder of its own.
    /// </summary>
    public sealed class SqlHistoryClientTests : IDisposable
    {
        /// <summary>
        /// Process name that Servers and KillServers look for; GetProcessesByName matches it
        /// without a file extension.
        /// </summary>
        private const string _serverName = "ZalriLio.SqlPrompt.SqlHistory.Server";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder named by 32
        /// hex digits.
        /// </summary>
        private readonly string _dataHome = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly StandardKernel _kernel = new StandardKernel(new SqlHistoryClientModule());
        private readonly IBackgroundProcess _backgroundProcess;

        public SqlHistoryClientTests()
        {
            // Set before the client is resolved; .NET on Unix places local application data under
            // XDG_DATA_HOME, so the folders Options builds land under _dataHome.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataHome);
            // These bindings, which a host would supply, come before the first Get so resolving
            // the background process can find them.
            _kernel.Bind<ILog>().To<ConsoleLog>();
            _kernel.Bind<IDirectory>().To<FileSystemDirectory>();
            _kernel.Bind<IFile>().To<FileSystemFile>();
            _backgroundProcess = _kernel.Get<IBackgroundProcess>();
        }

        /// <summary>
        /// Mirrors the layout Options builds: version 10 is the current folder and 9 the previous
        /// one.
        /// </summary>
        private string OptionsFolder(int version) => Path.Combine(_dataHome, "ZalriLio", "SqlPrompt" + version);

        /// <summary>
        /// The server appends every line here except starred states, which go to SavedTabs.db.
        /// </summary>
        private string SqlHistoryFile => Path.Combine(OptionsFolder(10), "SqlHistory.db");

        private static void WaitUntil(Func<bool> condition)
        {
            // Polls every 50 ms and stops after 20000 ms, about 400 checks, without failing; the
            // caller's assertions then report what is missing.
            for (var waited = 0; !condition() && waited < 20000; waited += 50)
                Thread.Sleep(50);
        }

        private static string[] WaitForLines(string path, int count)
        {
            WaitUntil(() => File.Exists(path) && File.ReadAllLines(path).Length >= count);
            // Returns an empty array when the file never appeared, so the caller's index or
            // assertion fails instead of this read.
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }

        private static Process[] Servers() => Process.GetProcessesByName(_serverName);

        private static void KillServers()
        {
            foreach (var server in Servers())
            {
                server.Kill();
                // Waits for each kill to finish so no old server is still around when the test
                // sends again or deletes its folder.
                server.WaitForExit();
            }
        }

        [Fact]
        public void Wiring_shares_the_background_process_and_makes_a_new_store_each_time()
        {
            // The background process is one shared instance, while each IStore request builds a
            // new one.
            Assert.Same(_backgroundProcess, _kernel.Get<IBackgroundProcess>());
            Assert.NotSame(_kernel.Get<IStore>(), _kernel.Get<IStore>());
            Assert.NotNull(_kernel.Get<ITemporaryTabHistoryStarUpdater>());
        }

        [Fact]
        public void Initialize_creates_the_folder_starts_the_server_and_sends_the_paths()
        {
            _backgroundProcess.Initialize();

            Assert.True(Directory.Exists(OptionsFolder(10)));
            Assert.NotEmpty(Servers());
            // The line holds the type, ClientId, TabHistoryFilePath and SqlHistoryFilePath,
            // because the server writes the message's properties in turn.
            var fields = WaitForLines(SqlHistoryFile, 1)[0].Split('\t');
            Assert.Equal("InitializeMessage", fields[0]);
            Assert.True(Guid.TryParse(fields[1], out _));
            Assert.Equal(new[] { Path.Combine(OptionsFolder(10), "SavedTabs.db"), SqlHistoryFile }, fields.Skip(2));
            _backgroundProcess.Shutdown();
        }

        [Fact]
        public void Initialize_copies_a_missing_file_from_the_previous_version_but_never_over_an_existing_one()
        {
            // Version 9 has both files and version 10 only SavedTabs.db, so only SqlHistory.db is
            // missing from the current folder.
            Directory.CreateDirectory(OptionsFolder(9));
            Directory.CreateDirectory(OptionsFolder(10));
            File.WriteAllText(Path.Combine(OptionsFolder(9), "SqlHistory.db"), "previous history\n");
            File.WriteAllText(Path.Combine(OptionsFolder(9), "SavedTabs.db"), "previous tabs\n");
            File.WriteAllText(Path.Combine(OptionsFolder(10), "SavedTabs.db"), "current tabs\n");

            _backgroundProcess.Initialize();

            // The copied version 9 line comes before the initialize line, so the copy happens
            // before the server is told to write to the file.
            var lines = WaitForLines(SqlHistoryFile, 2);
            Assert.Equal("previous history", lines[0]);
            Assert.StartsWith("InitializeMessage", lines[1]);
            // The existing current-version file keeps its contents and is not replaced by version
            // 9's copy.
            Assert.Equal("current tabs\n", File.ReadAllText(Path.Combine(OptionsFolder(10), "SavedTabs.db")));
            _backgroundProcess.Shutdown();
        }

        [Fact]
        public void Store_operations_reach_the_server_with_all_their_values()
        {
            _backgroundProcess.Initialize();
            var store = _kernel.Get<IStore>();
            var connection = new SqlHistoryConnection("server", "database");

            store.AddFullRevision("a.sql", "SELECT 1", "A", connection, SaveReason.Executed);
            store.AddContentsRevision("b.sql", "SELECT 2", SaveReason.AutoSaved);
            store.Rename("a.sql", "c.sql", "C", connection);
            store.Delete("b.sql");
            _kernel.Get<ITemporaryTabHistoryStarUpdater>().SetStarredState("c.sql", true);

            // Five lines are the initialize plus the four store operations; Contains leaves their
            // order unchecked.
            var lines = WaitForLines(SqlHistoryFile, 5);
            Assert.Contains("FullRevision\ta.sql\tSELECT 1\tA\tserver/database\tExecuted", lines);
            Assert.Contains("ContentsRevision\tb.sql\tSELECT 2\tAutoSaved", lines);
            Assert.Contains("RenameMessage\ta.sql\tc.sql\tC\tserver/database", lines);
            Assert.Contains("DeleteMessage\tb.sql", lines);
            // SavedTabs.db did not exist before, so the starred state is its only line.
            Assert.Equal(
                new[] { "SetStarredMessage\tc.sql\tTrue" },
                WaitForLines(Path.Combine(OptionsFolder(10), "SavedTabs.db"), 1));
            _backgroundProcess.Shutdown();
        }

        [Fact]
        public void A_running_server_is_left_alone_and_an_exited_one_is_started_and_initialized_again()
        {
            _backgroundProcess.Initialize();
            var store = _kernel.Get<IStore>();
            store.Delete("first.sql");
            var lines = WaitForLines(SqlHistoryFile, 2);
            // While the server runs, a store operation sends no second initialize.
            Assert.Equal(1, lines.Count(line => line.StartsWith("InitializeMessage")));

            KillServers();
            // With the server killed, this send has to start a new server and initialize it before
            // the delete arrives.
            store.Delete("second.sql");

            lines = WaitForLines(SqlHistoryFile, 4);
            // The new initialize repeats the first exactly, with the same client id and the same
            // file paths.
            Assert.Equal(lines[0], lines[2]);
            Assert.Equal("DeleteMessage\tsecond.sql", lines[3]);

            // Operations queued together while it is down start and initialize one server.
            KillServers();
            for (var i = 0; i < 8; i++)
                store.Delete("third.sql");
            // Thirteen lines are the four earlier ones, one new initialize and the eight deletes,
            // so three initialize lines in all means the eight sends started the server only once.
            lines = WaitForLines(SqlHistoryFile, 13);
            Assert.Single(Servers());
            Assert.Equal(3, lines.Count(line => line == lines[0]));
            _backgroundProcess.Shutdown();
        }

        [Fact]
        public void Shutdown_sends_the_client_id_of_initialize_and_the_server_ends()
        {
            _backgroundProcess.Initialize();
            _backgroundProcess.Shutdown();

            var lines = WaitForLines(SqlHistoryFile, 2);
            // Field 1 of both lines is the client id, so shutdown reuses the Guid that initialize
            // sent.
            Assert.Equal(lines[0].Split('\t')[1], lines[1].Split('\t')[1]);
            Assert.StartsWith("ShutdownMessage", lines[1]);
            // The server exits once the shutdown leaves no client registered.
            WaitUntil(() => Servers().Length == 0);
            Assert.Empty(Servers());
        }

        [Fact]
        public void With_no_server_listening_the_send_gives_up_and_throws()
        {
            // Nothing was initialized, so no server is running, and the send is expected to time
            // out rather than start one.
            Assert.Throws<TimeoutException>(() => _backgroundProcess.Shutdown());
        }

        public void Dispose()
        {
            // A test that failed half-way may leave its server running.
            KillServers();
            // Deletes the temporary tree recursively, and skips this when the test created no
            // folder.
            if (Directory.Exists(_dataHome))
                Directory.Delete(_dataHome, true);
        }
    }
}
