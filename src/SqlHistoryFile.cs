/*
 * Resolves the paths of the two history database files in the options folder. Both public methods
 * share GetFilePath, which creates the folder when missing and, when the file is absent, copies it
 * from the previous version's options folder if one is there. The checks run again on each call.
 */
using System.IO;
using JetBrains.Annotations;
using ZalriLio.SqlPrompt.Core.IO.FileSystem;
using ZalriLio.SqlPrompt.Core.IO.Storage;
using ZalriLio.SqlPrompt.Logging;

namespace ZalriLio.SqlPrompt.SqlHistory.Client
{
    internal sealed class SqlHistoryFile
    {
        [NotNull]
        private readonly ILog _logger;
        
        [NotNull]
        private readonly IDirectory _directory;
        
        [NotNull]
        private readonly IFile _file;

        public SqlHistoryFile([NotNull] ILog logger, [NotNull] IDirectory directory, [NotNull] IFile file)
        {
            _logger = logger;
            _directory = directory;
            _file = file;
        }

        public string GetTabHistoryFilePath()
        {
            return GetFilePath("SavedTabs.db");
        }
        
        public string GetSqlHistoryFilePath()
        {
            return GetFilePath("SqlHistory.db");
        }

        [NotNull]
        private string GetFilePath([NotNull] string filename)
        {
            string dataFolder = Options.GetOptionsFolderPath();

            if (!_directory.Exists(dataFolder))
            {
                // The folder is created on first use, so the returned path always has an existing
                // parent directory.
                _logger.Info("Options directory not found. Creating new one (" + dataFolder + ").");
                _directory.CreateDirectory(dataFolder);
            }

            var filePath = Path.Combine(dataFolder, filename);

            // Migration happens only when the current file is missing; if the previous version has
            // no file either, the path is still returned for a file that does not exist yet.
            if (!_file.Exists(filePath))
            {
                string previousVersionFilePath = Path.Combine(Options.GetPreviousVersionOptionsFolderPath(), filename);
                if (_file.Exists(previousVersionFilePath))
                {
                    _file.Copy(previousVersionFilePath, filePath, true);
                }
            }

            return filePath;
        }
    }
}
