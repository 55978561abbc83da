/*
 * Registers the database-import services with the Unity container when Prism loads this module,
 * after the CSV and shared-services modules named in its dependency attributes. Seven import
 * strategies share the IUpdateDatabaseService interface and are told apart only by registration
 * name. Status, conflict, duplicate and compile services get default registrations, so they can be
 * resolved without a name.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using Unity;
using Prism.Modularity;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion
{
    [ModuleDependency("CsvServicesModule")]
    [ModuleDependency("SharedServicesModule")]
    [Prism.Modularity.Module(ModuleName = "DatabaseServicesModule")]
    public class DatabaseServicesModule : IModule
    {
        private IUnityContainer container;
        /// <summary>
        /// Prism creates the module through the container, which supplies itself here; Initialize
        /// then adds registrations to that same container.
        /// </summary>
        public DatabaseServicesModule(IUnityContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Registrations use Unity's default transient lifetime, so each Resolve creates a new
        /// instance.
        /// </summary>
        public void Initialize()
        {
            container.RegisterType<IStatusService, DefaultStatusService>();
            // IUpdateDatabaseService has no unnamed registration, so callers must resolve it with
            // a name such as "SampleImport2". A name that does not match one of these seven
            // strings cannot be resolved to an import service.
            container.RegisterType<IUpdateDatabaseService, UpdateAnimalDatabaseDefaultImport>
                ("AnimalImport");
            container.RegisterType<IUpdateDatabaseService, UpdateSampleDatabaseDefaultImport>
                ("SampleImport");
            container.RegisterType<IUpdateDatabaseService, UpdateSampleDatabaseImport0>
                ("SampleImport0");
            container.RegisterType<IUpdateDatabaseService, UpdateSampleDatabaseImport2>
                ("SampleImport2");
            container.RegisterType<IUpdateDatabaseService, UpdateSampleDatabaseImport3>
                ("SampleImport3");
            container.RegisterType<IUpdateDatabaseService, UpdateTestDatabaseDefaultImport>
                ("TestImport");
            container.RegisterType<IUpdateDatabaseService, UpdateTestDatabaseImport3>
                ("TestImport3");
            container.RegisterType<IAnimalConflictResolver, AnimalConflictResolver>();
            container.RegisterType<IDuplicateService, DuplicateService>();

            // The generic service is closed once for each of the three model types, so only
            // ICompileDataService of Animal, Sample or Test resolves from these lines.
            container.RegisterType<ICompileDataService<Animal>, CompileDataService<Animal>>();
            container.RegisterType<ICompileDataService<Sample>, CompileDataService<Sample>>();
            container.RegisterType<ICompileDataService<Test>, CompileDataService<Test>>();
        }
        
    }
}
