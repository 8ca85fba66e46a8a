using System;
using System.IO;

namespace ZalriLio.SqlPrompt.Core.IO.Storage
{
    /// <summary>
    /// The options folder of this version and of the previous one, under local application data.
    /// </summary>
    public static class Options
    {
        private const int _version = 10;

        public static string GetOptionsFolderPath()
        {
            return GetOptionsFolderPath(_version);
        }

        public static string GetPreviousVersionOptionsFolderPath()
        {
            return GetOptionsFolderPath(_version - 1);
        }

        private static string GetOptionsFolderPath(int version)
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "ZalriLio",
                "SqlPrompt" + version);
        }
    }
}
