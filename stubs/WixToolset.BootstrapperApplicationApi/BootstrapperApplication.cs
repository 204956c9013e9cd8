// Stands in for the WiX bootstrapper application API and the Burn engine.
using System;
using System.Linq;

namespace WixToolset.BootstrapperApplicationApi
{
    public abstract class BootstrapperApplication
    {
        protected IEngine engine;

        public event EventHandler<CreateEventArgs> Create;

        protected internal abstract void Run();

        protected internal virtual void OnCreate(CreateEventArgs args)
        {
            engine = args.Engine;
            Create?.Invoke(this, args);
        }

        /// <summary>
        /// Unlike the WiX class, whose handlers raise matching public events, these have empty
        /// bodies and raise nothing, so only overrides see the engine's callbacks.
        /// </summary>
        protected internal virtual void OnShutdown(ShutdownEventArgs args) { }

        protected internal virtual void OnDetectRelatedBundle(DetectRelatedBundleEventArgs args) { }

        protected internal virtual void OnDetectRelatedMsiPackage(DetectRelatedMsiPackageEventArgs args) { }

        protected internal virtual void OnDetectPackageBegin(DetectPackageBeginEventArgs args) { }

        protected internal virtual void OnDetectMsiFeature(DetectMsiFeatureEventArgs args) { }

        protected internal virtual void OnDetectPackageComplete(DetectPackageCompleteEventArgs args) { }

        protected internal virtual void OnDetectComplete(DetectCompleteEventArgs args) { }

        protected internal virtual void OnPlanPackageBegin(PlanPackageBeginEventArgs args) { }

        protected internal virtual void OnPlanMsiFeature(PlanMsiFeatureEventArgs args) { }

        protected internal virtual void OnPlanComplete(PlanCompleteEventArgs args) { }

        protected internal virtual void OnApplyBegin(ApplyBeginEventArgs args) { }

        protected internal virtual void OnProgress(ProgressEventArgs args) { }

        protected internal virtual void OnCacheAcquireResolving(CacheAcquireResolvingEventArgs args) { }

        protected internal virtual void OnCacheAcquireBegin(CacheAcquireBeginEventArgs args) { }

        protected internal virtual void OnCacheAcquireProgress(CacheAcquireProgressEventArgs args) { }

        protected internal virtual void OnCachePackageComplete(CachePackageCompleteEventArgs args) { }

        protected internal virtual void OnExecutePackageBegin(ExecutePackageBeginEventArgs args) { }

        protected internal virtual void OnExecuteProgress(ExecuteProgressEventArgs args) { }

        protected internal virtual void OnExecuteFilesInUse(ExecuteFilesInUseEventArgs args) { }

        protected internal virtual void OnExecutePackageComplete(ExecutePackageCompleteEventArgs args) { }

        protected internal virtual void OnError(ErrorEventArgs args) { }

        protected internal virtual void OnApplyComplete(ApplyCompleteEventArgs args) { }
    }

    public static class ManagedBootstrapperApplication
    {
        // Runs the BA on the calling thread and returns the exit code it gave to Quit.
        public static int Run(BootstrapperApplication application)
        {
            var command = new BootstrapperCommand(Environment.GetCommandLineArgs().Skip(1));
            var engine = new Engine(application, new BootstrapperApplicationData());
            application.OnCreate(new CreateEventArgs { Engine = engine, Command = command });
            application.Run();

            var shutdown = new ShutdownEventArgs { Action = BOOTSTRAPPER_SHUTDOWN_ACTION.None };
            application.OnShutdown(shutdown);
            if (shutdown.Action == BOOTSTRAPPER_SHUTDOWN_ACTION.Restart)
            {
                engine.Log(LogLevel.Standard, "A restart was asked for; the stand-in engine restarts nothing.");
            }

            return engine.ExitCode;
        }
    }
}
