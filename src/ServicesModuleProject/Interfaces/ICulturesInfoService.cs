/*
 * Lists culture names and writes them out to a file.
 */
namespace VELRATOR.ServicesModuleProject.Interfaces
{
    public interface ICulturesInfoService
    {
        string[] Cultures { get; }

        void ToFile();

    }

}
