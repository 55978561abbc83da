/*
 * Registers the wizard's services and view models in the Unity container when Prism loads the
 * module, which happens after the four modules named in its dependency attributes. Initialize
 * first makes one WizardService the shared IWizardService. It then adds named registrations and
 * registrations with fixed constructor arguments, and only after that resolves the
 * WizardController, so the controller's dependencies come from these registrations. Any exception
 * is shown in a message box and swallowed.
 */
using System;
using System.Windows;
using Unity;
using Unity.Injection;
using Prism.Logging;
using Prism.Modularity;
using Prism.Regions;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.IOModuleProject;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages;
using VELRATOR.ServicesModuleProject.Serialization;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Events;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard {

    /// <summary>
    /// Prism initializes each ModuleDependency module before this one, so services registered there
    /// can be resolved here.
    /// </summary>
    [Module(ModuleName = "WizardModule")]
    [ModuleDependency("ModelServicesModule")]
    [ModuleDependency("SharedServicesModule")]
    [ModuleDependency("DatabaseServicesModule")]
    [ModuleDependency("CsvServicesModule")]
    public class WizardModule : IModule {

        /// <summary>
        /// Set once by the constructor; every registration and resolve in Initialize goes through
        /// it.
        /// </summary>
        private IUnityContainer container = null;
        /// <summary>
        /// Holds the resolved controller so the module keeps a reference to it after Initialize
        /// returns.
        /// </summary>
        private WizardController controller = null;

        public WizardModule(IUnityContainer container) {
            this.container = container;
        }

        public void Initialize() {
            try {

                // The concrete WizardService is resolved once and registered as an instance. Every
                // later resolve of IWizardService, including the view models' constructor
                // arguments below, gets this same object.
                var tmpWizardService = container.Resolve<WizardService>();
                container.RegisterInstance<IWizardService>(tmpWizardService);

                // Named registration: it is only used when AbstractTemplete<Animal> is resolved
                // with the name "EditAnimalHelper". The InjectionConstructor makes Unity pick the
                // constructor taking exactly these seven parameter types.
                container.RegisterType<AbstractTemplete<Animal>, EditAnimalTemplete>("EditAnimalHelper",
                    new InjectionMember[]{new InjectionConstructor(new ResolvedParameter<IUnityContainer>(), new ResolvedParameter<IDictionariesService>(), 
                        new ResolvedParameter<ILoggerFacade>(), new ResolvedParameter<IAnimalGenericSelectionService>(), 
                        new ResolvedParameter<IErrorHandlerService>(), new ResolvedParameter<ISharedScaffoldingService>(), 
                        new ResolvedParameter<ISearchFamilyService<Animal>>())});

                // Each "ImportN" name yields a CsvMappingService built from a differently named
                // file-data service and header service. Those named dependencies are looked up
                // when an ImportN instance is resolved, not when it is registered.
                container.RegisterType<ICsvMappingService, CsvMappingService>("Import0",
                    new InjectionMember[]{new InjectionConstructor(new ResolvedParameter<ILabTypesFileDataService>("NewStep0Impl"), 
                    new ResolvedParameter<IHeaderService>("Step0HeadersService"), 
                    new ResolvedParameter<ISerializationService>(), new ResolvedParameter<IMappingService>(), new ResolvedParameter<IErrorHandlerService>(), new ResolvedParameter<ISharedScaffoldingService>(), new ResolvedParameter<ISharedReportingService>())});

                container.RegisterType<ICsvMappingService, CsvMappingService>("Import1",
                    new InjectionMember[]{new InjectionConstructor(new ResolvedParameter<ILabTypesFileDataService>("NewStep1Impl"), 
                    new ResolvedParameter<IHeaderService>("Step1HeadersService"), 
                    new ResolvedParameter<ISerializationService>(), new ResolvedParameter<IMappingService>(), new ResolvedParameter<IErrorHandlerService>(), new ResolvedParameter<ISharedScaffoldingService>(), new ResolvedParameter<ISharedReportingService>())});

                container.RegisterType<ICsvMappingService, CsvMappingService>("Import2",
                    new InjectionMember[]{new InjectionConstructor(new ResolvedParameter<ILabTypesFileDataService>("NewStep2Impl"), 
                    new ResolvedParameter<IHeaderService>("Step2HeadersService"), 
                    new ResolvedParameter<ISerializationService>(), new ResolvedParameter<IMappingService>(), new ResolvedParameter<IErrorHandlerService>(), new ResolvedParameter<ISharedScaffoldingService>(), new ResolvedParameter<ISharedReportingService>())});

                container.RegisterType<ICsvMappingService, CsvMappingService>("Import3",
                    new InjectionMember[]{new InjectionConstructor(new ResolvedParameter<ILabTypesFileDataService>("NewStep3Impl"), 
                    new ResolvedParameter<IHeaderService>("Step3HeadersService"), 
                    new ResolvedParameter<ISerializationService>(), new ResolvedParameter<IMappingService>(), new ResolvedParameter<IErrorHandlerService>(), new ResolvedParameter<ISharedScaffoldingService>(), new ResolvedParameter<ISharedReportingService>())});

                container.RegisterType<ICsvMappingService, CsvMappingService>("Import4",
                    new InjectionMember[] {
                        new InjectionConstructor(
                            new ResolvedParameter<ILabTypesFileDataService>("NewStep3Impl"),
                            new ResolvedParameter<IHeaderService>("Step0HeadersService"),
                            new ResolvedParameter<ISerializationService>(),
                            new ResolvedParameter<IMappingService>(),
                            new ResolvedParameter<IErrorHandlerService>(),
                            new ResolvedParameter<ISharedScaffoldingService>(),
                            new ResolvedParameter<ISharedReportingService>()
                        )
                    });
                // Registered without a lifetime manager, so Unity builds a new MappingStateService
                // for each resolve. This is the instance passed to WizardMainViewModel.
                container.RegisterType<IMappingStateService, MappingStateService>();

                // Three of the arguments are named IExportType registrations. Resolving the view
                // model fails if any of those names is missing from the container.
                container.RegisterType<WizardMainViewModel>(
                    new InjectionMember[]{
                        new InjectionConstructor(
                            new ResolvedParameter<IUnityContainer>(),
                            new ResolvedParameter<IWizardService>(),
                            new ResolvedParameter<IDuplicateService>(),
                            new ResolvedParameter<IEventAggregator>(),
                            new ResolvedParameter<IRegionManager>(),
                            new ResolvedParameter<ILoggerFacade>(),
                            new ResolvedParameter<IMappingStateService>(),
                            new ResolvedParameter<IExportType<Sample>>("ExportImport1ReportCsv"),
                            new ResolvedParameter<IExportType<SampleSheetHeader>>("ExportSampleSheetHeaderCsv"),
                            new ResolvedParameter<IExportType<SampleSheet>>("ExportSampleSheetDataCsv")
                            )
                    });

                // The sheet page's selection, handed in through its MultiSelectionService property.
                container.RegisterType<IMultiSelectionSheetService, MultiSelectionSheetService>();
                // Unity sets the MultiSelectionService property after the constructor runs,
                // resolving it by the property's declared type. The header service is the one
                // registered under "HeadersService", not the per-step ones.
                container.RegisterType<SampleSheetDataViewModel>(
                    new InjectionMember[]{
                        new InjectionConstructor(
                            new ResolvedParameter<IUnityContainer>(),
                            new ResolvedParameter<IWizardService>(), 
                            new ResolvedParameter<ILoggerFacade>(),
                            new ResolvedParameter<IErrorHandlerService>(), 
                            new ResolvedParameter<IDictionariesService>(), 
                            new ResolvedParameter<IHeaderService>("HeadersService")
                        ),
                        new InjectionProperty("MultiSelectionService")
                    });

                // Resolved last so that every registration above is in place when its dependency
                // graph is built.
                controller = container.Resolve<WizardController>();
                var logger = container.Resolve<ILoggerFacade>();
                logger.Log("Wizard Module Initialized", Category.Debug, Priority.None);
            } catch (Exception ex) {
                // Registrations made before the failing call stay in the container, and the module
                // is still treated as loaded.
                MessageBox.Show(ex.ToString());
            }
        }
    }
}
