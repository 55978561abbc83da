/*
 * Contract splitting one line into fields on a given delimiter character.
 */
namespace VELRATOR.IOModuleProject.Csv
{
    public interface ILineSplitter
    {
        string[] Split(string line, char delimiter);
    }
}
