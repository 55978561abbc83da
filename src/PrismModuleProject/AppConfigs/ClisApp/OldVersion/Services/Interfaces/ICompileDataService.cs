/*
 * Merges records read from a file with their duplicates into one returned list; the second form
 * also takes modified records and the modified records chosen to save.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Unity;
using System.Collections.Generic;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ICompileDataService<T>
    {
        List<T> CompileDuplicatedData(List<T> fileData, List<T> duplicates);

        List<T> CompileDuplicatedOrModifiedData(List<T> fileData, List<T> duplicates, List<T> modified, List<T> modifiedToSave);
    }
}
