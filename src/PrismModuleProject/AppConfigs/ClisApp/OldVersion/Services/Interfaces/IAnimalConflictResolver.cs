/*
 * Resolves conflicts for a collection of ModifiedAnimalDuplicate entries, the kind
 * IDuplicateService exposes as ModifiedAnimalDuplicates.
 */
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using System.Collections.ObjectModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IAnimalConflictResolver
    {
        void ResolveConflict(ObservableCollection<ModifiedAnimalDuplicate> modifiedAnimalDuplicate);
    }
}
