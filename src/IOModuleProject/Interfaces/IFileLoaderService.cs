/*
 * Loader contract. Its ToString member is met by object.ToString in any class, so declaring it
 * forces no override.
 */
namespace VELRATOR.IOModuleProject.Interfaces
{
    public interface IFileLoaderService
    {
        void Dispose();
        void ReadFile();
        string ToString();
    }
}
