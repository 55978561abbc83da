/*
 * State of a CSV wizard: file path, delimiter, current step, the CSV-to-database mapping text and
 * its new form, plus the mapping, duplicate, models and per-record compile services.
 */
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IWizardService
    {
        ICsvMappingService  CsvMappingService { get; set; }

        IDuplicateService DuplicateService { get; set; }
        /// <summary>
        /// Unlike the other services here, ModelsService has only a getter.
        /// </summary>
        IModelsService ModelsService { get; }


        ICompileDataService<Animal> CompileAnimalData { get; set; }
        ICompileDataService<Sample> CompileSampleData { get; set; }
        ICompileDataService<Test> CompileTestData { get; set; }


        string NewCsvDbMapping { get; set; }
        string CsvDbMapping { get; set; }
        int Step { get; set; }
        string FilePath { get; set; }
        string Delimiter { get; set; }

        /// <summary>
        /// Both file calls return nothing, so any chosen path or result is kept elsewhere.
        /// </summary>
        void BrowseFile();

        void SaveFile(string name);

    }
}
