/*
 * Checks whether an entity is new or a duplicate, in synchronous and async forms, plus an async
 * new-data check.
 */
using System.Data.Entity;
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDuplicate
    {
        bool IsNew();
        
        Task<bool> IsNewAsync();
        
        bool IsDuplicate();

        Task<bool> IsDuplicateAsync();

        Task<bool> IsNewDataAsync();
    }
}
