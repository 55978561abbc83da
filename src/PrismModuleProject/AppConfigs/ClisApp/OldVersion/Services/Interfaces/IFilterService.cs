/*
 * Shared filter contract: the ICollectionView, a delete-filter command, and a Filter method shaped
 * like ICollectionView's Predicate<object>.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using System.ComponentModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public partial interface IFilterService
    {
        ICollectionView CollectionView { get; set; }

        MyDelegateCommand DeleteFilter { get; }

        bool Filter(object obj);
    }
}
