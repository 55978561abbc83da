/*
 * Reloads the model asynchronously and returns the resulting list of T.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IRefreshModel<T>
    {
        Task<List<T>> RefreshModel();
    }
}
