/*
 * Master-list queries where filter F is passed to both the count and the filtered page, so paging
 * can use one filter throughout.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDbQueryForMaster2<T, F> : IDbQuery<T>
    {
        Task<List<T>> QueryForMaster();

        Task<List<T>> QueryForMaster(int start, int count);

        Task<int> QueryForMasterCount(F filter);

        Task<List<T>> FilterQueryForMaster(F filter, int start, int pageSize);
    }
}
