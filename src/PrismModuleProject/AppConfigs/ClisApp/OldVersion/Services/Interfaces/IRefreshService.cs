/*
 * Refreshes the animal, sample and test collection views in one asynchronous call;
 * RefreshItemSources is a settable Action so the owner can plug in its own item-source refresh.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IRefreshService
    {
        Task RefreshView(ICollectionView animalView, ICollectionView sampleView, ICollectionView testView);

        Action RefreshItemSources { get; set; }
    }
}
