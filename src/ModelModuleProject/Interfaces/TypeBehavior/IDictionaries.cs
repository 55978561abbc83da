/*
 * Asynchronously gets or adds all entries, each returning a string.
 */
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDictionaries
    {
        Task<string> GetAllAsync();
        Task<string> AddAllAsync();
    }
}
