/*
 * Registers the history client's services with Ninject.
 */
using Ninject.Modules;

namespace ZalriLio.SqlPrompt.SqlHistory.Client
{
    public sealed class SqlHistoryClientModule : NinjectModule
    {
        public override void Load()
        {
            // One shared instance serves both the interface and the concrete type, so every store
            // shares one lock and one server handle.
            Bind<IBackgroundProcess, BackgroundProcess>()
                .To<BackgroundProcess>()
                .InSingletonScope();
            
            // These bindings use Ninject's default transient scope, so each resolution creates a
            // new instance.
            Bind<ITemporaryTabHistoryStarUpdater, Storage.Api.IStore>().To<OutOfProcessStore>();
            Bind<INamedPipeClientStreamFactory>().To<NamedPipeClientStreamFactory>();
            Bind<IMessageSender>().To<MessageSender>();
            Bind<IProcessHelper>().To<ProcessHelper>();
        }
    }
}
