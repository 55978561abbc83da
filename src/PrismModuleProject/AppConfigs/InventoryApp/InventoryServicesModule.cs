/*
 * Registers the one multi-selection service that the inventory screens use when Prism initializes
 * this module.
 */
using Unity;
using Unity.Lifetime;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ModelModuleProject.InventoryModel;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism;
using Prism.Modularity;
using Prism.Regions;
using System.Reflection;

namespace VELRATOR.PrismModuleProject.AppConfigs.InventoryApp
{
    [Module(ModuleName = "InventoryServicesModule")]
    public class InventoryServicesModule : IModule
    {
        private IUnityContainer container;

        public InventoryServicesModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            // No name and a container-controlled lifetime mean that every unnamed resolve of this
            // interface returns this single instance.
            container.RegisterInstance<IMultiSelectionService<Container>>(new MultiSelectionService<Container>(container), new ContainerControlledLifetimeManager());
        }
    }

}
