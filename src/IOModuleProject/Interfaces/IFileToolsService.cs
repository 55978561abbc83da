/*
 * File helper contract with a settable Path; the Exists and ReadTxt overloads that take no
 * argument have only that Path to go by.
 */
using System.Threading.Tasks;

namespace VELRATOR.IOModuleProject.Interfaces
{
    public interface IFileToolsService
    {
        bool Exists();
        bool Exists(string path);
        string Path { get; set; }
        Task<string> ReadTxt();
        Task<string> ReadTxt(string path);
    }
}
