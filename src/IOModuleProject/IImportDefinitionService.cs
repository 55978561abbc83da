/*
 * Import settings: column order in the file, the delimiter, and a settable Step.
 */
namespace VELRATOR.IOModuleProject
{
    public interface IImportDefinitionService
    {
        int[] SequenceInFile { get; }
        char Delimiter { get; set; }
        int Step { get; set; }
    }
}
