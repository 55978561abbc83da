/*
 * Animal model service over the generic service with Animal, Sample and Test, plus a settable
 * Parents list; QueryParents and QueryCSNPBreeders return nothing, so any result shows only
 * through the service's state.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Data.Entity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IAnimalModelService : IGenericModelService<Animal, Sample, Test>
    {
        List<Animal> Parents { get; set; }

        void QueryParents();

        void QueryCSNPBreeders();
    }
}
