/*
 * Sets up the application directories and deletes a directory by path.
 */
namespace VELRATOR.ServicesModuleProject.Interfaces
{
    public interface IDirectoryService
    {
        void ConfigureAppDirectories(); 
        void DeleteDirectory(string path);
    }
}
