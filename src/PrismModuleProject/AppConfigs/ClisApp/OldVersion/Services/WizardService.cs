/*
 * Holds the state shared across the steps of a CSV workflow and opens file dialogs for it. The
 * dialog, path, model and error-handling services come in through the constructor. The CSV
 * mapping, duplicate and compile-data services, the delimiter, the step counter and the two
 * mapping strings are all set from outside through properties. BrowseFile and SaveFile each ask a
 * dialog for a path and keep it in FilePath. They pass that path to CsvMappingService only when it
 * has a .csv extension.
 */
using log4net;
using Unity;
using VELRATOR.IOModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class WizardService : IWizardService
    {
        /// <summary>
        /// Dialog filter in label|pattern pairs: the first entry offers .csv files and the second
        /// offers any file.
        /// </summary>
        private readonly string csvFileFilter = "CSV Files|*.csv|All Files|*.*";

        private IUnityContainer container;
        private ILoadDialogService loadDialogService;
        private ISaveDialogService saveDialogService;
        private IPathService pathService;
        private IModelsService modelsService;

        private IErrorHandlerService errorHandlerService;

        private ICsvMappingService csvMappingService;
        private string delimiter;
        private int step;
        private string filePath;

        private IDuplicateService duplicateService;

        private ICompileDataService<Animal> compileAnimalData;

        private ICompileDataService<Sample> compileSampleData;

        private ICompileDataService<Test> compileTestData;
        
        private string csvDbMapping;
        private string newCsvDbMapping;


        /// <summary>
        /// Only six services are injected here; CsvMappingService and the other property-backed
        /// services start as null until a caller assigns them.
        /// </summary>
        public WizardService(
    IUnityContainer container,
    IModelsService modelsService,
    ILoadDialogService loadDialogService,
    ISaveDialogService saveDialogService,
    IPathService pathService,

    IErrorHandlerService errorHandlerService)
        {
            this.container = container;
            this.modelsService = modelsService;
            this.loadDialogService = loadDialogService;
            this.saveDialogService = saveDialogService;
            this.pathService = pathService;
            this.errorHandlerService = errorHandlerService;
        }

        public IModelsService ModelsService { get { return modelsService; } }

        public IDuplicateService DuplicateService { get => duplicateService; set => duplicateService = value; }

        public ICompileDataService<Animal> CompileAnimalData { get => compileAnimalData; set => compileAnimalData = value; }

        public ICompileDataService<Sample> CompileSampleData { get => compileSampleData; set => compileSampleData = value; }

        public ICompileDataService<Test> CompileTestData { get => compileTestData; set => compileTestData = value; }

        public ICsvMappingService CsvMappingService { get { return csvMappingService; } set { csvMappingService = value; } }

        public string Delimiter { get { return delimiter; } set { delimiter = value; } }

        public int Step { get { return step; } set { step = value; } }

        public string FilePath { get { return filePath; } set { filePath = value; } }

        public string CsvDbMapping { get => csvDbMapping; set => csvDbMapping = value; }

        public string NewCsvDbMapping { get => newCsvDbMapping; set => newCsvDbMapping = value; }

        public void BrowseFile()
        {
            // The path stored under "FilePath" in the application-wide properties by an earlier
            // accepted browse is passed to the dialog. FilePath is overwritten with whatever the
            // dialog returns, even when the check below rejects it.
            FilePath = loadDialogService.LoadFileDialog(csvFileFilter, (string)System.Windows.Application.Current.Properties["FilePath"]);
            // CsvMappingService must already be assigned before a .csv path is returned, since
            // that path is written straight into it.
            if (pathService.IsExpectedExtension(FilePath, ".csv"))
            {
                this.CsvMappingService.FilePath = FilePath;
                // Only accepted .csv picks are remembered, so the next BrowseFile hands the last
                // accepted path to the dialog.
                System.Windows.Application.Current.Properties["FilePath"] = FilePath;
            }
        }

        public void SaveFile(string name)
        {
            // Unlike BrowseFile, the chosen save path is not stored back into the application
            // properties.
            FilePath = saveDialogService.SaveFileDialog(name, csvFileFilter);
            if (pathService.IsExpectedExtension(FilePath, ".csv"))
            {
                this.CsvMappingService.FilePath = FilePath;
            }
        }
    }
}
