// Stand-in for Prism 6 (not served here): only the members this project calls.
using System;
using System.Windows;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Prism.Unity
{
    /// <summary>
    /// Starts the application. Run calls, in order: CreateLogger, CreateContainer,
    /// ConfigureContainer, CreateShell, then (only when CreateShell returned a shell) sets the
    /// region manager on the shell and calls InitializeShell, and last InitializeModules.
    /// </summary>
    public abstract class UnityBootstrapper
    {
        protected ILoggerFacade Logger { get; private set; }

        protected IUnityContainer Container { get; private set; }

        protected DependencyObject Shell { get; private set; }

        public void Run()
        {
            Logger = CreateLogger() ?? throw new InvalidOperationException("CreateLogger returned null.");

            Logger.Log("Creating the Unity container.", Category.Debug, Priority.Low);
            Container = CreateContainer() ?? throw new InvalidOperationException("CreateContainer returned null.");

            Logger.Log("Configuring the Unity container.", Category.Debug, Priority.Low);
            ConfigureContainer();

            Logger.Log("Creating the shell.", Category.Debug, Priority.Low);
            Shell = CreateShell();
            if (Shell != null)
            {
                Logger.Log("Setting the region manager on the shell.", Category.Debug, Priority.Low);
                RegionManager.SetRegionManager(Shell, Container.Resolve<IRegionManager>());

                Logger.Log("Initializing the shell.", Category.Debug, Priority.Low);
                InitializeShell();
            }

            Logger.Log("Initializing modules.", Category.Debug, Priority.Low);
            InitializeModules();

            Logger.Log("Bootstrapper sequence completed.", Category.Debug, Priority.Low);
        }

        protected abstract ILoggerFacade CreateLogger();

        protected virtual IUnityContainer CreateContainer()
        {
            return new UnityContainer();
        }

        /// <summary>
        /// Registers the logger, a single EventAggregator as IEventAggregator and a single
        /// RegionManager as IRegionManager (which makes views through the container). Unity
        /// already resolves IUnityContainer to the container itself.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            Container.RegisterInstance<ILoggerFacade>(Logger);
            Container.RegisterType<IEventAggregator, EventAggregator>(new ContainerControlledLifetimeManager());
            IUnityContainer container = Container;
            Container.RegisterInstance<IRegionManager>(new RegionManager(type => container.Resolve(type)));
        }

        protected abstract DependencyObject CreateShell();

        /// <summary>
        /// Called after CreateShell when it returned a shell; override to show it, for example.
        /// </summary>
        protected virtual void InitializeShell()
        {
        }

        /// <summary>
        /// This stand-in has no module catalog, so the application initializes its modules here.
        /// </summary>
        protected abstract void InitializeModules();
    }
}
