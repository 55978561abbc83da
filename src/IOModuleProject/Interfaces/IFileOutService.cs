/*
 * Contract writing lines to a path, appending or overwriting according to the flag.
 */
namespace VELRATOR.IOModuleProject.Interfaces
{
    public interface IFileOutService
    {
        void FileOut(string path, string[] lines, bool append);
    }
}
