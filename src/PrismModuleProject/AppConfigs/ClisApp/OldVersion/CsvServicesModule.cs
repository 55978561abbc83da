/*
 * Registers the CSV import and export services of this part of the app with the Unity container
 * when Prism loads the module. Initialize makes all the registrations: plain interface-to-class
 * mappings for the CSV reader, sequence and parser services, four named relations services, four
 * named import steps wired by RegisterImportPro, the header services, and the export builders from
 * RegisterExports. Named registrations are linked only by string keys. Each step or export builder
 * is told through an InjectionConstructor which named dependency to resolve, so a key renamed in
 * one place must be renamed in its partner. No instances are created here; Unity builds them when
 * they are resolved.
 */
using Unity;
using Unity.Injection;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Prism.Modularity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion
{
    /// <summary>
    /// Prism initializes the module named in ModuleDependency before this one, so registrations
    /// from ModelServicesModule are already in place when Initialize runs.
    /// </summary>
    [Module(ModuleName = "CsvServicesModule")]
    [ModuleDependency("ModelServicesModule")]
    public class CsvServicesModule : IModule
    {
        /// <summary>
        /// Every registration made by this module goes into this container.
        /// </summary>
        private readonly IUnityContainer container;

        /// <summary>
        /// The container is handed in at construction and kept for use in Initialize.
        /// </summary>
        public CsvServicesModule(IUnityContainer container)
        {
            this.container = container;
        }
        /// <summary>
        /// No lifetime manager is given, so Unity's default transient lifetime applies and each
        /// resolve creates a new instance.
        /// </summary>
        public void Initialize()
        {
            container.RegisterType<IReadCsvService, ReadCsvService>();
            container.RegisterType<IDbSequenceService, DbSequenceService>();
            container.RegisterType<IAnimalParserService, AnimalParserService>();
            container.RegisterType<ISampleParserService, SampleParserService>();
            container.RegisterType<ITestParserService, TestParserService>();
            // The same interface is registered four times, told apart only by name. These names
            // are the keys that the step registrations in RegisterImportPro pass to
            // ResolvedParameter; for example, step 1 receives the instance registered as
            // "Import1Relations". None of the four is the unnamed default registration.
            container.RegisterType<IRelationsService, Import0RelationsService>(
                "Import0Relations");
            container.RegisterType<IRelationsService, Import1RelationsService>(
                "Import1Relations");
            container.RegisterType<IRelationsService, Import2RelationsService>(
                "Import2Relations");
            container.RegisterType<IRelationsService, Import3RelationsService>(
                "Import3Relations");
            // Wires the four import steps to the parser services mapped above.
            RegisterImportPro();
            // Header reading and header sequence services are registered without names and are
            // resolved by interface alone.
            container.RegisterType<IReadCsvHeaderService, ReadCsvHeaderService>();
            container.RegisterType<ICsvHeaderSequenceService, CsvHeaderSequenceService>();
            RegisterExports();
        }
        /// <summary>
        /// Each step registration pins its constructor. Unity uses the InjectionConstructor whose
        /// six parameter types match in this order, so each step class needs a constructor with
        /// exactly this signature. The first five dependencies are the same unnamed mappings for
        /// every step, and only the relations service changes with the step number.
        /// </summary>
        private void RegisterImportPro()
        {
            // Example: resolving ILabTypesFileDataService with the name "NewStep0Impl" builds
            // LabTypesFileDataStep0Service from the reader, sequence and parser services plus the
            // relations service named "Import0Relations".
            container.RegisterType<ILabTypesFileDataService, LabTypesFileDataStep0Service>(
                "NewStep0Impl",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                        new ResolvedParameter<IReadCsvService>(),
                        new ResolvedParameter<IDbSequenceService>(),
                        new ResolvedParameter<IAnimalParserService>(),
                        new ResolvedParameter<ISampleParserService>(),
                        new ResolvedParameter<ITestParserService>(),
                        new ResolvedParameter<IRelationsService>("Import0Relations"))
                });
            container.RegisterType<ILabTypesFileDataService, LabTypesFileDataStep1Service>(
                "NewStep1Impl",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                        new ResolvedParameter<IReadCsvService>(),
                        new ResolvedParameter<IDbSequenceService>(),
                        new ResolvedParameter<IAnimalParserService>(),
                        new ResolvedParameter<ISampleParserService>(),
                        new ResolvedParameter<ITestParserService>(),
                        new ResolvedParameter<IRelationsService>("Import1Relations"))
                });
            container.RegisterType<ILabTypesFileDataService, LabTypesFileDataStep2Service>(
                "NewStep2Impl",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                        new ResolvedParameter<IReadCsvService>(),
                        new ResolvedParameter<IDbSequenceService>(),
                        new ResolvedParameter<IAnimalParserService>(),
                        new ResolvedParameter<ISampleParserService>(),
                        new ResolvedParameter<ITestParserService>(),
                        new ResolvedParameter<IRelationsService>("Import2Relations"))
                });
            container.RegisterType<ILabTypesFileDataService, LabTypesFileDataStep3Service>(
                "NewStep3Impl",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                        new ResolvedParameter<IReadCsvService>(),
                        new ResolvedParameter<IDbSequenceService>(),
                        new ResolvedParameter<IAnimalParserService>(),
                        new ResolvedParameter<ISampleParserService>(),
                        new ResolvedParameter<ITestParserService>(),
                        new ResolvedParameter<IRelationsService>("Import3Relations"))
                });
        }

        /// <summary>
        /// Registers the same four step names as RegisterImportPro but takes its parsers from the
        /// IAnimalParserService2, ISampleParserService2 and ITestParserService2 mappings, which
        /// must be registered for these steps to resolve. Because the interface and names match,
        /// Unity keeps the later registration, so calling this after RegisterImportPro replaces
        /// that wiring.
        /// </summary>
        private void RegisterImportDev()
        {
            container.RegisterType<ILabTypesFileDataService, LabTypesFileDataStep0Service>(
                "NewStep0Impl",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                        new ResolvedParameter<IReadCsvService>(),
                        new ResolvedParameter<IDbSequenceService>(),
                        new ResolvedParameter<IAnimalParserService2>(),
                        new ResolvedParameter<ISampleParserService2>(),
                        new ResolvedParameter<ITestParserService2>(),
                        new ResolvedParameter<IRelationsService>("Import0Relations"))
                });
            container.RegisterType<ILabTypesFileDataService, LabTypesFileDataStep1Service>(
                "NewStep1Impl",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                        new ResolvedParameter<IReadCsvService>(),
                        new ResolvedParameter<IDbSequenceService>(),
                        new ResolvedParameter<IAnimalParserService2>(),
                        new ResolvedParameter<ISampleParserService2>(),
                        new ResolvedParameter<ITestParserService2>(),
                        new ResolvedParameter<IRelationsService>("Import1Relations"))
                });
            container.RegisterType<ILabTypesFileDataService, LabTypesFileDataStep2Service>(
                "NewStep2Impl",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                        new ResolvedParameter<IReadCsvService>(),
                        new ResolvedParameter<IDbSequenceService>(),
                        new ResolvedParameter<IAnimalParserService2>(),
                        new ResolvedParameter<ISampleParserService2>(),
                        new ResolvedParameter<ITestParserService2>(),
                        new ResolvedParameter<IRelationsService>("Import2Relations"))
                });
            container.RegisterType<ILabTypesFileDataService, LabTypesFileDataStep3Service>(
                "NewStep3Impl",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                        new ResolvedParameter<IReadCsvService>(),
                        new ResolvedParameter<IDbSequenceService>(),
                        new ResolvedParameter<IAnimalParserService2>(),
                        new ResolvedParameter<ISampleParserService2>(),
                        new ResolvedParameter<ITestParserService2>(),
                        new ResolvedParameter<IRelationsService>("Import3Relations"))
                });
        }

        /// <summary>
        /// Each export is a pair: an IExportDefinitionService registered by name, then an
        /// ExportTypeStringBuilder&lt;T&gt; whose constructor receives that named definition. Most
        /// builder names are the definition name with "Csv" appended.
        /// </summary>
        private void RegisterExports()
        {
            container.RegisterType<IExportDefinitionService, ExportImport1Report>(
                "ExportImport1Report");
            // IExportType<Sample> is registered twice under different names, here and again for
            // multi-selection below. Callers must resolve it by name to choose which definition
            // the builder receives.
            container.RegisterType<IExportType<Sample>,
                ExportTypeStringBuilder<Sample>>(
                    "ExportImport1ReportCsv",
                    new InjectionMember[]
                    {
                        new InjectionConstructor(new ResolvedParameter<IExportDefinitionService>(
                            "ExportImport1Report"))
                    });
            container.RegisterType<IExportDefinitionService, ExportAnimalMultiSelection>(
                "ExportAnimalMultiSelection");
            // This builder has no name, which makes it the default registration of
            // IExportType<Animal>. An unnamed resolve therefore returns a builder that uses the
            // "ExportAnimalMultiSelection" definition.
            container.RegisterType<IExportType<Animal>,
                ExportTypeStringBuilder<Animal>>(
                    new InjectionMember[]
                    {
                        new InjectionConstructor(new ResolvedParameter<IExportDefinitionService>(
                            "ExportAnimalMultiSelection"))
                    });
            container.RegisterType<IExportDefinitionService, ExportSampleMultiSelection>(
                "ExportSampleMultiSelection");
            container.RegisterType<IExportType<Sample>,
                ExportTypeStringBuilder<Sample>>(
                    "ExportSampleMultiSelectionCsv",
                    new InjectionMember[]
                    {
                        new InjectionConstructor(new ResolvedParameter<IExportDefinitionService>(
                            "ExportSampleMultiSelection"))
                    });
            container.RegisterType<IExportDefinitionService, ExportTestMultiSelection>(
                "ExportTestMultiSelection");
            container.RegisterType<IExportType<Test>,
                ExportTypeStringBuilder<Test>>(
                    "ExportTestMultiSelectionCsv",
                    new InjectionMember[]
                    {
                        new InjectionConstructor(new ResolvedParameter<IExportDefinitionService>(
                            "ExportTestMultiSelection"))
                    });
            container.RegisterType<IExportDefinitionService, ExportSampleSheetHeader>(
                "ExportSampleSheetHeader");
            container.RegisterType<IExportType<SampleSheetHeader>,
                ExportTypeStringBuilder<SampleSheetHeader>>(
                    "ExportSampleSheetHeaderCsv",
                    new InjectionMember[]
                    {
                        new InjectionConstructor(new ResolvedParameter<IExportDefinitionService>(
                            "ExportSampleSheetHeader"))
                    });
            container.RegisterType<IExportDefinitionService, ExportSampleSheetData>(
                "ExportSampleSheetData");
            // Header and data sheets use separate model types, so their builders are distinct
            // closed generic registrations even though both are built by ExportTypeStringBuilder.
            container.RegisterType<IExportType<SampleSheet>,
                ExportTypeStringBuilder<SampleSheet>>(
                    "ExportSampleSheetDataCsv",
                    new InjectionMember[]
                    {
                        new InjectionConstructor(new ResolvedParameter<IExportDefinitionService>(
                            "ExportSampleSheetData"))
                    });
        }
    }
}
