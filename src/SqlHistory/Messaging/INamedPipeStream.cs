/*
 * Writes a store Operation to a pipe; NamedPipeStream implements this over a PipeStream.
 */
using System;
using ZalriLio.SqlPrompt.SqlHistory.Messaging.StoreOperations;

namespace ZalriLio.SqlPrompt.SqlHistory.Messaging
{
    public interface INamedPipeStream : IDisposable
    {
        void Write(Operation operation);
    }
}
