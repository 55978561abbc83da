/*
 * Async paged search by string id against a caller-supplied DbContext, plus a parameterless async
 * count.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDbSearch<T>
    {
        Task<List<T>> SearchForMaster(int start, int count, string strId, DbContext ctx);

        Task<int> SearchForMasterCount();
    }
}
