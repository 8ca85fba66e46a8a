/*
 * Implements IFile by passing each call straight to System.IO.File, where Copy's overwrite flag
 * decides whether an existing destination is replaced.
 */
using System.IO;

namespace ZalriLio.SqlPrompt.Core.IO.FileSystem
{
    public sealed class FileSystemFile : IFile
    {
        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        public void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            File.Copy(sourceFileName, destFileName, overwrite);
        }
    }
}
