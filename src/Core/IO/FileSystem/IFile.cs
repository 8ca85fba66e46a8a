/*
 * Abstracts file existence checks and copying, which FileSystemFile does on disk.
 */
namespace ZalriLio.SqlPrompt.Core.IO.FileSystem
{
    public interface IFile
    {
        bool Exists(string path);
        void Copy(string sourceFileName, string destFileName, bool overwrite);
    }
}
