/*
 * Abstracts directory existence checks and creation, which FileSystemDirectory does on disk.
 */
namespace ZalriLio.SqlPrompt.Core.IO.FileSystem
{
    public interface IDirectory
    {
        bool Exists(string path);
        void CreateDirectory(string path);
    }
}
