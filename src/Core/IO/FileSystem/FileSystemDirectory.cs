/*
 * Gives IDirectory a real file system by passing existence checks and folder creation to
 * System.IO.Directory.
 */
using System.IO;

namespace ZalriLio.SqlPrompt.Core.IO.FileSystem
{
    public sealed class FileSystemDirectory : IDirectory
    {
        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }

        public void CreateDirectory(string path)
        {
            Directory.CreateDirectory(path);
        }
    }
}
