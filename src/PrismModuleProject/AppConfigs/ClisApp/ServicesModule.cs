/*
 * Registers the selection and logging services that the Clis screens share when Prism initializes
 * this module. Initialize registers the log model once as a shared instance. It then adds nine
 * named multi-selection singletons, three for each screen family, and two unnamed ones for sample
 * statistics and record logs. Each selection service is built with the container itself.
 */
using Unity;
using Unity.Lifetime;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.Interfaces.Service;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism;
using Prism.Modularity;
using Prism.Regions;
using System.Reflection;
using VELRATOR.ModelModuleProject.CsnpModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp
{
    [Module(ModuleName = "ServicesModule")]
    public class ServicesModule : IModule
    {
        private IUnityContainer container;

        public ServicesModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            // RegisterType without a lifetime manager gets Unity's default transient lifetime, so
            // every resolve creates a new watcher.
            container.RegisterType<ILogWatcherService, LogWatcherService>();

            // Resolving through the concrete type lets Unity inject its dependencies. Registering
            // that object as the instance makes every ILogModelService resolve return this same
            // object.
            var logService = container.Resolve<LogModelService>();
            container.RegisterInstance<ILogModelService>(logService, new ContainerControlledLifetimeManager());

            // Each family (Cattle, Sample, Test) gets one service per entity type, and the name's
            // suffix gives that entity's role in the family. For example, Cattle uses Animal as
            // master, Sample as slave and Test as detail. Consumers must resolve with exactly
            // these name strings.
            container.RegisterInstance<IMultiSelectionService<Animal>>("CattleMaster", new MultiSelectionService<Animal>(container), new ContainerControlledLifetimeManager());
            container.RegisterInstance<IMultiSelectionService<Sample>>("CattleSlave", new MultiSelectionService<Sample>(container), new ContainerControlledLifetimeManager());
            container.RegisterInstance<IMultiSelectionService<Test>>("CattleDetail", new MultiSelectionService<Test>(container), new ContainerControlledLifetimeManager());

            container.RegisterInstance<IMultiSelectionService<Animal>>("SampleDetail", new MultiSelectionService<Animal>(container), new ContainerControlledLifetimeManager());
            container.RegisterInstance<IMultiSelectionService<Sample>>("SampleMaster", new MultiSelectionService<Sample>(container), new ContainerControlledLifetimeManager());
            container.RegisterInstance<IMultiSelectionService<Test>>("SampleSlave", new MultiSelectionService<Test>(container), new ContainerControlledLifetimeManager());

            container.RegisterInstance<IMultiSelectionService<Animal>>("TestDetail", new MultiSelectionService<Animal>(container), new ContainerControlledLifetimeManager());
            container.RegisterInstance<IMultiSelectionService<Sample>>("TestSlave", new MultiSelectionService<Sample>(container), new ContainerControlledLifetimeManager());
            container.RegisterInstance<IMultiSelectionService<Test>>("TestMaster", new MultiSelectionService<Test>(container), new ContainerControlledLifetimeManager());

			// Unnamed registrations: resolving the interface without a name returns these
			// instances.
			container.RegisterInstance<IMultiSelectionService<SampleStats>>(new MultiSelectionService<SampleStats>(container), new ContainerControlledLifetimeManager());

            container.RegisterInstance<IMultiSelectionService<RecordLog>>(new MultiSelectionService<RecordLog>(container), new ContainerControlledLifetimeManager());
		}
    }

}
