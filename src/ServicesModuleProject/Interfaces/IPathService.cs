/*
 * Path helpers: a validity check, an export path with an optional file name, an extension check
 * and the application directory.
 */
namespace VELRATOR.ServicesModuleProject.Interfaces
{
    public interface IPathService
    {
        bool IsValid(string path);

        string ExportPath(string filename = null);

        bool IsExpectedExtension(string fileName, string expectedExtension);

        string AppDirectory();
    }
}
