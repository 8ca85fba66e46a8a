namespace ZalriLio.SqlPrompt.Logging
{
    /// <summary>
    /// The host's logger; the host binds it.
    /// </summary>
    public interface ILog
    {
        void Debug(string message);
        void Info(string message);
    }
}
