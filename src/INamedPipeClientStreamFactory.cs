/*
 * Opens a named pipe stream to the given identifier.
 */
using ZalriLio.SqlPrompt.SqlHistory.Messaging;

namespace ZalriLio.SqlPrompt.SqlHistory.Client
{
    internal interface INamedPipeClientStreamFactory
    {
        INamedPipeStream Create(string identifier);
    }
}
