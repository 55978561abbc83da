/*
 * Registers services for the SI application: a log watcher, a shared log model service, and named
 * singleton multi-selection services, one per model type. It also declares two payload-free Prism
 * events. Consumers must resolve each selection service with both its generic type and its exact
 * name string.
 */
using Unity;
using Unity.Lifetime;
using Prism.Events;
using Prism.Modularity;
using VELRATOR.Interfaces.Service;
using Prism.Regions;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.SIApp {
  /// <summary>
  /// A Prism event carrying an untyped object payload; it adds no members of its own.
  /// </summary>
  public class ViewActiveEvent : PubSubEvent<object> {}

  public class NewToolbarViewModel : PubSubEvent<object> {}

  [Module(ModuleName = "ServicesModule")]
  public class ServicesModule : IModule {

    IUnityContainer container;
    /// <summary>
    /// Controls whether the Expertise selection service is registered.
    /// </summary>
    private bool msView = false;

    public ServicesModule(IUnityContainer container) {
      this.container = container;
    }

    /// <summary>
    /// Notice for Prism >= 6.3: For modularity and loose coupling,
    /// resolve here only services and 
    /// register in the container as singles
    /// </summary>
    public void Initialize() {
      // Registered without a lifetime manager, so each resolve creates a new LogWatcherService.
      container.RegisterType<ILogWatcherService, LogWatcherService>();
      // The concrete service is resolved so its constructor dependencies are filled. It is then
      // registered with ContainerControlledLifetimeManager, so every resolve of ILogModelService
      // returns this one object.
      var tmpLogModelService = container.Resolve<LogModelService>();
      container.RegisterInstance<ILogModelService>(tmpLogModelService, new ContainerControlledLifetimeManager());

      // Unity keys these registrations by type plus name. Each one is a single instance that
      // receives the container, and the name must match exactly when resolving, including the
      // space in "Pola RaportuMaster".
      container.RegisterInstance<IMultiSelectionService<Sample>>("EkspertyzyMaster", new MultiSelectionService<Sample>(container), new ContainerControlledLifetimeManager());
      if (msView) container.RegisterInstance<IMultiSelectionService<Expertise>>("EkspertyzySlave", new MultiSelectionService<Expertise>(container), new ContainerControlledLifetimeManager());
      container.RegisterInstance<IMultiSelectionService<Person>>("OsobaMaster", new MultiSelectionService<Person>(container), new ContainerControlledLifetimeManager());
      container.RegisterInstance<IMultiSelectionService<Address>>("AdresyMaster", new MultiSelectionService<Address>(container), new ContainerControlledLifetimeManager());
      container.RegisterInstance<IMultiSelectionService<Institution>>("InstytucjeMaster", new MultiSelectionService<Institution>(container), new ContainerControlledLifetimeManager());
      container.RegisterInstance<IMultiSelectionService<Note>>("UwagiMaster", new MultiSelectionService<Note>(container), new ContainerControlledLifetimeManager());
      container.RegisterInstance<IMultiSelectionService<ReportField>>("Pola RaportuMaster", new MultiSelectionService<ReportField>(container), new ContainerControlledLifetimeManager());
    }
  }
}
