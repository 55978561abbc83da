/*
 * Finds records of type T by their dad or mom, and each lookup takes the parent id either as text
 * or as an int.
 */
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ISearchFamilyService<T>
    {
        List<T> SearchDadChildren(string dadIdStr);

        List<T> SearchDadChildren(int dadId);

        List<T> SearchMomChildren(string momIdStr);

        List<T> SearchMomChildren(int momId);
    }
}
