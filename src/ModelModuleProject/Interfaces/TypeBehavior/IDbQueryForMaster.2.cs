/*
 * Paged master-list queries over T, with C constrained to a DbContext with a parameterless
 * constructor, so implementations can create contexts themselves.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDbQueryForMaster<C, T> : IDbQuery<T>
        where C : DbContext, new()
    {
        Task<List<T>> QueryForMaster();

        Task<List<T>> QueryForMaster(int start, int count);

        Task<int> QueryForMasterCount();

        Task<List<T>> FilterQueryForMaster(int start, int pageSize);
    }
}
