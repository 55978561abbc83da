/*
 * Checks the SI application's wiring in a Unity container that holds one shared event aggregator.
 * ServicesModule registers a selection service for each grid under the grid's title plus "Master",
 * along with a single log model service. ToolbarModel takes the filter of the view published as
 * active and triggers a toolbar rebuild. Container returns a fresh container on each call, so no
 * registration carries over between tests.
 */
using Prism.Events;
using Unity;
using Unity.Lifetime;
using VELRATOR.Interfaces.Service;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using VELRATOR.ModelModuleProject.SpeciesIdentification.ViewResources;
using VELRATOR.PrismModuleProject.AppConfigs.SIApp;
using VELRATOR.ServicesModuleProject.Interfaces;
using Xunit;

namespace Enterprise.Tests.SI
{
    public class SIAppTests
    {
        public SIAppTests() => WpfOnMono.Install();

        private static IUnityContainer Container()
        {
            var container = new UnityContainer();
            // As a singleton, this aggregator is the one that the test resolves and publishes on
            // below.
            container.RegisterInstance<IEventAggregator>(new EventAggregator(), new ContainerControlledLifetimeManager());
            return container;
        }

        [Fact]
        public void ServicesModule_GivesEachGridTitleOneSharedSelection_AndOneLogModel()
        {
            var container = Container();
            // Initialize must run before the resolves below; a fresh container has nothing
            // registered under these names.
            container.Resolve<ServicesModule>().Initialize();

            // The grids resolve their selection service by title + "Master" (SIViewsService's titles).
            Assert.Same(container.Resolve<IMultiSelectionService<Sample>>("EkspertyzyMaster"), container.Resolve<IMultiSelectionService<Sample>>("EkspertyzyMaster"));
            Assert.NotNull(container.Resolve<IMultiSelectionService<Person>>("OsobaMaster"));
            Assert.NotNull(container.Resolve<IMultiSelectionService<Address>>("AdresyMaster"));
            Assert.NotNull(container.Resolve<IMultiSelectionService<Institution>>("InstytucjeMaster"));
            Assert.NotNull(container.Resolve<IMultiSelectionService<Note>>("UwagiMaster"));
            // This title contains a space, and the name has to match it exactly.
            Assert.NotNull(container.Resolve<IMultiSelectionService<ReportField>>("Pola RaportuMaster"));
            Assert.Same(container.Resolve<ILogModelService>(), container.Resolve<ILogModelService>());
            // The expertise slave grid is off (msView false): nothing answers for it.
            Assert.ThrowsAny<ResolutionFailedException>(() => container.Resolve<IMultiSelectionService<Expertise>>("EkspertyzySlave"));
        }

        [Fact]
        public void ToolbarModel_ActivatedViewsFilterBecomesCurrent_AndTheToolbarIsRebuilt()
        {
            var container = Container();
            var aggregator = container.Resolve<IEventAggregator>();
            var toolbar = new ToolbarModel(container, null, null);
            var rebuilt = 0;
            // Counts NewToolbarViewModel publications, so the test can check that a single
            // activation rebuilds the toolbar once.
            aggregator.GetEvent<NewToolbarViewModel>().Subscribe(o => rebuilt++);

            var filter = new object();
            // Any object serves as the filter, and the test checks that this exact object is kept.
            aggregator.GetEvent<ViewActiveEvent>().Publish(filter);

            Assert.Same(filter, toolbar.CurrentFilter);
            Assert.Equal(1, rebuilt);
        }
    }
}
