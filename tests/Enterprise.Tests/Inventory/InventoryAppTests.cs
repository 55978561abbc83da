/*
 * Builds a Unity container with one shared event aggregator and lets InventoryServicesModule
 * register its services. The test then checks that the Container selection service is a single
 * shared instance with no name.
 */
using Prism.Events;
using Unity;
using Unity.Lifetime;
using VELRATOR.ModelModuleProject.InventoryModel;
using VELRATOR.PrismModuleProject.AppConfigs.InventoryApp;
using VELRATOR.ServicesModuleProject.Interfaces;
using Xunit;

namespace Enterprise.Tests.Inventory
{
    public class InventoryAppTests
    {
        public InventoryAppTests() => WpfOnMono.Install();

        [Fact]
        public void InventoryServicesModule_GivesAllContainerViewsOneSelection_UnderNoName()
        {
            var container = new UnityContainer();
            // ContainerControlledLifetimeManager keeps one aggregator for every resolve, and it is
            // registered before the module is resolved.
            container.RegisterInstance<IEventAggregator>(new EventAggregator(), new ContainerControlledLifetimeManager());
            container.Resolve<InventoryServicesModule>().Initialize();

            // Two resolves give the same object, so the registration is a singleton.
            Assert.Same(container.Resolve<IMultiSelectionService<Container>>(), container.Resolve<IMultiSelectionService<Container>>());
            // Unlike the SI grids, no title names it.
            Assert.ThrowsAny<ResolutionFailedException>(() => container.Resolve<IMultiSelectionService<Container>>("Master"));
        }
    }
}
