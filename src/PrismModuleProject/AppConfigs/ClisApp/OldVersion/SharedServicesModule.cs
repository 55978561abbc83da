/*
 * Prism module whose Initialize fills the shared Unity container with the application's common
 * services. Types mapped with RegisterType and no lifetime manager yield a new object on each
 * resolve. RegisterInstance mappings and those given a ContainerControlledLifetimeManager return
 * one shared object. Several services are built here with Resolve on their concrete class, which
 * constructs them at once from whatever is already registered. The order of these lines therefore
 * decides which dependencies each of them can receive.
 */
using Unity;
using Unity.Lifetime;
using VELRATOR.IOModuleProject;
using VELRATOR.IOModuleProject.Interfaces;
using VELRATOR.Interfaces.Service;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ServicesModuleProject.Serialization;
using Prism.Modularity;
using Prism.Regions;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion
{
    [Module(ModuleName = "SharedServicesModule")]
    public class SharedServicesModule : IModule
    {

        IUnityContainer container;

        public SharedServicesModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            container.RegisterType<IStopwatchService, StopwatchService>();
            // ErrorHandlerService is built at this point, so it can only receive dependencies
            // registered above this line.
            container.RegisterInstance<IErrorHandlerService>(container.Resolve<ErrorHandlerService>(), new ContainerControlledLifetimeManager());
            container.RegisterInstance<ISharedReportingService>(container.Resolve<SharedReportingService>(), new ContainerControlledLifetimeManager());
            var sharedScaffoldingServiceInstance = container.Resolve<SharedScaffoldingService>();
            // The flag is set before registration, so every consumer of ISharedScaffoldingService
            // gets this one instance with it already false.
            sharedScaffoldingServiceInstance.SwitchOffTryCatch = false;
            container.RegisterInstance<ISharedScaffoldingService>(sharedScaffoldingServiceInstance, new ContainerControlledLifetimeManager());
            container.RegisterType<ILogWatcherService, LogWatcherService>();
            var logModelService = container.Resolve<LogModelService>();
            
            container.RegisterInstance<ILogModelService>(logModelService, new ContainerControlledLifetimeManager());

            container.RegisterType<IOutputService, FtpService>();
            container.RegisterType<ISerializationService, SerializationService>();
            container.RegisterInstance<IDateService>(new DateService());

            // This is a named mapping, so the name "TxtFileService" must be given when resolving
            // IFileOutService to reach it.
            container.RegisterType<IFileOutService, TxtFileService>("TxtFileService");

            container.RegisterType<ICulturesInfoService, CulturesInfoService>();

            container.RegisterInstance<IPathService>(container.Resolve<PathService>());
            container.RegisterInstance<IFileLoaderService>(new FileLoaderService());
            container.RegisterInstance<IDirectoryService>(new DirectoryService());


            // LoadDialogService and SaveDialogService are resolved last among the shared
            // instances, after IPathService and the other file services are registered.
            container.RegisterInstance<ILoadDialogService>(container.Resolve<LoadDialogService>());
            container.RegisterInstance<ISaveDialogService>(container.Resolve<SaveDialogService>());
            container.RegisterInstance<IRetryService>(new RetryService());

            container.RegisterInstance<IStringService>(new StringService());
        }
    }
}
