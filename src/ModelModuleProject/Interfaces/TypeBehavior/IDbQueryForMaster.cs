/*
 * Asynchronous master-list queries over T: whole list, a page by start and count, total count,
 * filtered page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDbQueryForMaster<T> : IDbQuery<T>
    {
        Task<List<T>> QueryForMaster();

        Task<List<T>> QueryForMaster(int start, int count);

        Task<int> QueryForMasterCount();

        Task<List<T>> FilterQueryForMaster(int start, int pageSize);
    }
}
