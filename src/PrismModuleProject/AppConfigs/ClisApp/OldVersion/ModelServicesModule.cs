/*
 * Registers the application's model, selection, dialog and template services in the Unity
 * container when Prism initializes this module. Initialize first creates single shared instances
 * of the validation, dictionaries, header, model and selection services. It then passes each
 * entity's generic selection instance to helper methods that register named refresh, confirmation,
 * template and dialog services for the animal, sample and test views. Most names are a view prefix
 * joined to a role, such as "AnimalView" + "EditAnimal", and later registrations look those
 * strings up, so a key renamed in one place must be renamed wherever it is consumed. The delete
 * dialogs are built immediately and in a fixed order, because each one is resolved with the
 * previously built one injected.
 */
using Unity;
using Unity.Lifetime;
using Unity.Injection;
using Unity.Resolution;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Logging;
using Prism.Modularity;
using Prism.Regions;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion
{
    /// <summary>
    /// The dependency makes Prism load SharedServicesModule first. This class resolves services it
    /// never registers itself, such as IErrorHandlerService, IStopwatchService,
    /// ISharedScaffoldingService and ILoggerFacade.
    /// </summary>
    [Prism.Modularity.Module(ModuleName = "ModelServicesModule")]
    [ModuleDependency("SharedServicesModule")]
    public class ModelServicesModule : Prism.Modularity.IModule
    {
        /// <summary>
        /// The container Prism injects. Every registration in this class goes into it, and the
        /// helper methods read earlier registrations back from it by type and name.
        /// </summary>
        private IUnityContainer container;
        private IErrorHandlerService errors;

        /// <summary>
        /// IErrorHandlerService is resolved here in the constructor, so it must already be
        /// registered when Prism builds the module. Otherwise Unity cannot construct the interface
        /// and module creation fails.
        /// </summary>
        public ModelServicesModule(IUnityContainer container)
        {
            this.container = container;
            this.errors = this.container.Resolve<IErrorHandlerService>();


        }

        /// <summary>
        /// Order matters wherever a line resolves something immediately. The model and selection
        /// instances must exist before the helpers capture them, and the delete dialogs resolve
        /// templates and selection services on the spot. Services added with RegisterType are only
        /// built on first resolve, so their named dependencies just have to be registered before
        /// that.
        /// </summary>
        public void Initialize()
        {


            // Each concrete service is resolved once so Unity fills in its dependencies. That one
            // object is then registered under its interface, so every later resolve of the
            // interface returns it instead of building a new one.
            var labDialogValidation = container.Resolve<LabDialogValidationService>();
            container.RegisterInstance<ILabDialogValidationService>(labDialogValidation, new ContainerControlledLifetimeManager());

            var validationService = container.Resolve<ValidationService>();
            container.RegisterInstance<IValidationService>(validationService, new ContainerControlledLifetimeManager());

            var dictionariesService = container.Resolve<DictionariesService>();
            container.RegisterInstance<IDictionariesService>(dictionariesService, new ContainerControlledLifetimeManager());

            // The filter services have no lifetime manager, so they are transient. Each resolve,
            // including the ResolvedParameter entries in the refresh registrations, builds a new
            // instance.
            container.RegisterType<IAnimalFilterService, AnimalFilterService>();
            container.RegisterType<ISampleFilterService, SampleFilterService>();
            container.RegisterType<ITestFilterService, TestFilterService>();

            // Five header services share IHeaderService and are distinguished only by name. The
            // one named HeadersService is injected into every dialog notification by
            // InjectDialogNotificationService.
            container.RegisterInstance<IHeaderService>("HeadersService", new GridHeadersService() , new ContainerControlledLifetimeManager());
            container.RegisterInstance<IHeaderService>("Step0HeadersService", new Step0HeadersService(), new ContainerControlledLifetimeManager());
            container.RegisterInstance<IHeaderService>("Step1HeadersService", new Step1HeadersService(), new ContainerControlledLifetimeManager());
            container.RegisterInstance<IHeaderService>("Step2HeadersService", new Step2HeadersService(), new ContainerControlledLifetimeManager());
            container.RegisterInstance<IHeaderService>("Step3HeadersService", new Step3HeadersService(), new ContainerControlledLifetimeManager());


            // The family search service is constructed directly, with only the stopwatch service
            // taken from the container. It reaches the EditAnimal templates through
            // InjectNewAnimalTemplete.
            var animalFamilyService = new SearchAnimalFamilyService(container.Resolve<IStopwatchService>() , null);
            container.RegisterInstance<ISearchFamilyService<Animal>>(animalFamilyService, new ContainerControlledLifetimeManager());
            


            // One AnimalModel object is registered under four interfaces, so resolving any of them
            // returns the same instance. RegisterRefreshService resolves it back through
            // IGenericModelService<Animal, Sample, Test>.
            var animalModelService = container.Resolve<AnimalModel>();
            container.RegisterInstance<IAnimalModelService>(animalModelService);
            container.RegisterInstance<IGenericParentModelService<Animal>>(animalModelService);
            container.RegisterInstance<IGenericModelService<Animal, Sample, Test>>(animalModelService);
            container.RegisterInstance<ISharedModelService<Animal>>(animalModelService);

            // The animal selection, generic selection and multi-selection services are each built
            // once. The generic one is handed to the helpers below; the multi-selection one is
            // read back from the container for the collective selection and delete dialogs.
            var animalSelectionService = container.Resolve<AnimalSelectionService>();
            container.RegisterInstance<IAnimalSelectionService>(animalSelectionService, new ContainerControlledLifetimeManager());

            var animalGenericSelectionService = container.Resolve<AnimalGenericSelectionService>();
            container.RegisterInstance<IAnimalGenericSelectionService>(animalGenericSelectionService, new ContainerControlledLifetimeManager());

            var animalMultiSelectionService = container.Resolve<AnimalMultiSelectionService>();
            container.RegisterInstance<IAnimalMultiSelectionService>(animalMultiSelectionService, new ContainerControlledLifetimeManager());


            
            // Same pattern as the animal model, with the generic model interface closed as
            // <Sample, Test, Animal>. Consumers must resolve exactly these type arguments to get
            // this instance.
            var sampleModelService = container.Resolve<SampleModel>();
            container.RegisterInstance<ISampleModelService>(sampleModelService);
            container.RegisterInstance<IGenericParentModelService<Sample>>(sampleModelService);
            container.RegisterInstance<IGenericModelService<Sample, Test, Animal>>(sampleModelService);
            container.RegisterInstance<ISharedModelService<Sample>>(sampleModelService);

            var sampleGenericSelectionService = container.Resolve<SampleGenericSelectionService>();
            container.RegisterInstance<ISampleGenericSelectionService>(sampleGenericSelectionService, new ContainerControlledLifetimeManager());

            var sampleMultiSelectionService = container.Resolve<SampleMultiSelectionService>();
            container.RegisterInstance<ISampleMultiSelectionService>(sampleMultiSelectionService, new ContainerControlledLifetimeManager());


          
            // The test model is registered as IGenericModelService<Test, Sample, Animal>, the
            // closed type that RegisterRefreshService resolves for RefreshTest.
            var testModelService = container.Resolve<TestModel>();
            container.RegisterInstance<ITestModelService>(testModelService);
            container.RegisterInstance<IGenericParentModelService<Test>>(testModelService);
            container.RegisterInstance<IGenericModelService<Test, Sample, Animal>>(testModelService);
            container.RegisterInstance<ISharedModelService<Test>>(testModelService);

            var testGenericSelectionService = container.Resolve<TestGenericSelectionService>();
            container.RegisterInstance<ITestGenericSelectionService>(testGenericSelectionService, new ContainerControlledLifetimeManager());


            var testMultiSelectionService = container.Resolve<TestMultiSelectionService>();
            container.RegisterInstance<ITestMultiSelectionService>(testMultiSelectionService, new ContainerControlledLifetimeManager());


            // ModelsService is resolved after the three models are registered. If its constructor
            // asks for any of their interfaces, it receives these same instances.
            var modelsService = container.Resolve<ModelsService>();
            container.RegisterInstance<IModelsService>(modelsService, new ContainerControlledLifetimeManager());






            // The delete step runs last among the dialog helpers. It resolves registrations from
            // the earlier steps immediately rather than on first use.
            RegisterRefreshService(animalGenericSelectionService, sampleGenericSelectionService, testGenericSelectionService);
            RegisterConfirmationServices(animalGenericSelectionService ,sampleGenericSelectionService ,testGenericSelectionService);
            RegisterDatabaseOperationServices(animalGenericSelectionService, sampleGenericSelectionService, testGenericSelectionService);
            RegisterNewDialogsService();
            RegisterEditDialogsService();
            RegisterDeleteDialogsService(animalGenericSelectionService ,sampleGenericSelectionService ,testGenericSelectionService);
            // The mapping service is registered as transient, so each resolve creates a new
            // MappingService.
            container.RegisterType<IMappingService, MappingService>();
            
        }

        /// <summary>
        /// Registers one refresh service per entity under the names RefreshAnimal, RefreshSample
        /// and RefreshTest. The model service is resolved now and passed as a fixed value, so every
        /// refresh object shares the singleton model and the given selection instance. The
        /// scaffolding and filter services are resolved each time a refresh object is built.
        /// </summary>
        private void RegisterRefreshService(IAnimalGenericSelectionService animalGenericSelection, ISampleGenericSelectionService sampleGenericSelection,
            ITestGenericSelectionService testGenericSelection)
        {
            container.RegisterType<IRefreshService, RefreshAnimalModelAndViewService>("RefreshAnimal",
                InjectRefreshService(animalGenericSelection, container.Resolve<IGenericModelService<Animal, Sample, Test>>()));
            container.RegisterType<IRefreshService, RefreshSampleModelAndViewService>("RefreshSample",
                InjectRefreshService(sampleGenericSelection, container.Resolve<IGenericModelService<Sample, Test, Animal>>()));
            container.RegisterType<IRefreshService, RefreshTestModelAndViewService>("RefreshTest",
                InjectRefreshService(testGenericSelection, container.Resolve<IGenericModelService<Test, Sample, Animal>>()));

        }

        /// <summary>
        /// Builds a six-argument constructor spec: the selection and model objects as literal
        /// values, then four ResolvedParameter entries. Values are matched to the target
        /// constructor's parameters in this order, so the refresh classes' constructors must keep
        /// that parameter order. The type parameters let one helper accept any of the three model
        /// interfaces.
        /// </summary>
        private InjectionConstructor InjectRefreshService<T, S, G>(ISelectionGenericNonGenericBridge genericSelection, IGenericModelService<T, S, G> model)
            where T : class
            where S : class
            where G : class
        {
            return new InjectionConstructor(genericSelection, model ,
                new ResolvedParameter<ISharedScaffoldingService>(),
                new ResolvedParameter<IAnimalFilterService>(),
                new ResolvedParameter<ISampleFilterService>(),
                new ResolvedParameter<ITestFilterService>());
        }

        /// <summary>
        /// Same argument list as the generic overload, but the model is a ResolvedParameter for the
        /// animal model interface. It is looked up when the refresh service is built, not when this
        /// method is called.
        /// </summary>
        private InjectionConstructor InjectRefreshService(ISelectionGenericNonGenericBridge genericSelection)
        {
            return new InjectionConstructor(genericSelection, 
                new ResolvedParameter<IGenericModelService<Animal, Sample, Test>>(),
                new ResolvedParameter<ISharedScaffoldingService>(),
                new ResolvedParameter<IAnimalFilterService>(),
                new ResolvedParameter<ISampleFilterService>(),
                new ResolvedParameter<ITestFilterService>());
        }



        /// <summary>
        /// Registers one edit dialogs service per view, named like AnimalViewEditDialogs. Each one
        /// looks up by name the three edit confirmations from RegisterDialogNotifications and the
        /// three edit templates from RegisterTempletes, for example AnimalViewEditAnimal and
        /// AnimalViewTempleteEditAnimal. The names are only resolved when an edit dialogs service
        /// is resolved, so a mistyped key fails then, not here.
        /// </summary>
        private void RegisterEditDialogsService()
        {
            container.RegisterType<IEditDialogsService, EditDialogsService>("AnimalViewEditDialogs",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("AnimalViewEditAnimal"),
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("AnimalViewEditSample"),
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("AnimalViewEditTest"),
                    new ResolvedParameter<IDatabaseOperationService<Animal>>("AnimalViewTempleteEditAnimal"),
                    new ResolvedParameter<IDatabaseOperationService<Sample>>("AnimalViewTempleteEditSample"),
                    new ResolvedParameter<IDatabaseOperationService<Test>>("AnimalViewTempleteEditTest"),
                    new ResolvedParameter<ISharedScaffoldingService>(),
                    new ResolvedParameter<IDictionariesService>())
                });

            // The sample view has the same eight arguments with the SampleView prefix. Unlike the
            // new dialogs, the edit dialogs also take IDictionariesService as their last argument.
            container.RegisterType<IEditDialogsService, EditDialogsService>("SampleViewEditDialogs",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("SampleViewEditAnimal"),
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("SampleViewEditSample"),
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("SampleViewEditTest"),
                    new ResolvedParameter<IDatabaseOperationService<Animal>>("SampleViewTempleteEditAnimal"),
                    new ResolvedParameter<IDatabaseOperationService<Sample>>("SampleViewTempleteEditSample"),
                    new ResolvedParameter<IDatabaseOperationService<Test>>("SampleViewTempleteEditTest"),
                    new ResolvedParameter<ISharedScaffoldingService>(),
                    new ResolvedParameter<IDictionariesService>())
                });

            // The test view uses the TestView prefix, so its keys run from TestViewEditAnimal to
            // TestViewTempleteEditTest.
            container.RegisterType<IEditDialogsService, EditDialogsService>("TestViewEditDialogs",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("TestViewEditAnimal"),
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("TestViewEditSample"),
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("TestViewEditTest"),
                    new ResolvedParameter<IDatabaseOperationService<Animal>>("TestViewTempleteEditAnimal"),
                    new ResolvedParameter<IDatabaseOperationService<Sample>>("TestViewTempleteEditSample"),
                    new ResolvedParameter<IDatabaseOperationService<Test>>("TestViewTempleteEditTest"),
                    new ResolvedParameter<ISharedScaffoldingService>(),
                    new ResolvedParameter<IDictionariesService>())
                });
        }



        /// <summary>
        /// Mirrors the edit dialogs using the New keys, such as AnimalViewNewSample and
        /// AnimalViewTempleteNewSample. It passes seven constructor arguments instead of eight,
        /// because no dictionaries service is included.
        /// </summary>
        private void RegisterNewDialogsService()
        {
            container.RegisterType<INewDialogsService, NewDialogsService>("AnimalViewNewDialogs",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("AnimalViewNewAnimal"),
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("AnimalViewNewSample"),
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("AnimalViewNewTest"),
                    new ResolvedParameter<IDatabaseOperationService<Animal>>("AnimalViewTempleteNewAnimal"),
                    new ResolvedParameter<IDatabaseOperationService<Sample>>("AnimalViewTempleteNewSample"),
                    new ResolvedParameter<IDatabaseOperationService<Test>>("AnimalViewTempleteNewTest"),
                    new ResolvedParameter<ISharedScaffoldingService>())
                });

            // The sample view resolves the SampleViewNew confirmations and the
            // SampleViewTempleteNew templates.
            container.RegisterType<INewDialogsService, NewDialogsService>("SampleViewNewDialogs",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("SampleViewNewAnimal"),
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("SampleViewNewSample"),
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("SampleViewNewTest"),
                    new ResolvedParameter<IDatabaseOperationService<Animal>>("SampleViewTempleteNewAnimal"),
                    new ResolvedParameter<IDatabaseOperationService<Sample>>("SampleViewTempleteNewSample"),
                    new ResolvedParameter<IDatabaseOperationService<Test>>("SampleViewTempleteNewTest"),
                    new ResolvedParameter<ISharedScaffoldingService>())
                });

            // The test view resolves the TestViewNew confirmations and the TestViewTempleteNew
            // templates.
            container.RegisterType<INewDialogsService, NewDialogsService>("TestViewNewDialogs",
                new InjectionMember[]
                {
                    new InjectionConstructor(
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("TestViewNewAnimal"),
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("TestViewNewSample"),
                    new ResolvedParameter<IDialogConfirmationService<Animal, Sample, Test>>("TestViewNewTest"),
                    new ResolvedParameter<IDatabaseOperationService<Animal>>("TestViewTempleteNewAnimal"),
                    new ResolvedParameter<IDatabaseOperationService<Sample>>("TestViewTempleteNewSample"),
                    new ResolvedParameter<IDatabaseOperationService<Test>>("TestViewTempleteNewTest"),
                    new ResolvedParameter<ISharedScaffoldingService>())
                });
        }


        /// <summary>
        /// Each view's six confirmation services are bound to that view's own generic selection
        /// instance. A confirmation resolved under an AnimalView name therefore works on the animal
        /// selection.
        /// </summary>
        private void RegisterConfirmationServices(IAnimalGenericSelectionService animalGenericSelection, ISampleGenericSelectionService sampleGenericSelection,
            ITestGenericSelectionService testGenericSelection)
        {
            RegisterDialogNotifications(animalGenericSelection ,"AnimalView");
            RegisterDialogNotifications(sampleGenericSelection, "SampleView");
            RegisterDialogNotifications(testGenericSelection, "TestView");
        }

        /// <summary>
        /// Registers six implementations of one interface, with names built by prefixing the view
        /// name. For SampleView they run from SampleViewNewAnimal to SampleViewEditTest. Because
        /// all six share the interface, the name alone selects the concrete class, and the new and
        /// edit dialogs services depend on these exact strings.
        /// </summary>
        private void RegisterDialogNotifications(ISelectionGenericNonGenericBridge selectionService, string viewName)
        {
            container.RegisterType<IDialogConfirmationService<Animal, Sample, Test>, NewAnimalNotification>(viewName + "NewAnimal", InjectDialogNotificationService(selectionService));
            container.RegisterType<IDialogConfirmationService<Animal, Sample, Test>, NewSampleNotification>(viewName + "NewSample", InjectDialogNotificationService(selectionService));
            container.RegisterType<IDialogConfirmationService<Animal, Sample, Test>, NewTestNotification>(viewName + "NewTest", InjectDialogNotificationService(selectionService));
            container.RegisterType<IDialogConfirmationService<Animal, Sample, Test>, EditAnimalConfirmation>(viewName + "EditAnimal", InjectDialogNotificationService(selectionService));
            container.RegisterType<IDialogConfirmationService<Animal, Sample, Test>, EditSampleConfirmation>(viewName + "EditSample", InjectDialogNotificationService(selectionService));
            container.RegisterType<IDialogConfirmationService<Animal, Sample, Test>, EditTestConfirmation>(viewName + "EditTest", InjectDialogNotificationService(selectionService));
        }

        /// <summary>
        /// Constructor spec shared by all six notification classes. It passes the container itself
        /// and the given selection instance as a fixed value, then the dictionaries, scaffolding,
        /// HeadersService header and lab dialog validation services, each resolved at build time. A
        /// new spec object is created on each call, one per registration.
        /// </summary>
        private InjectionConstructor InjectDialogNotificationService(ISelectionGenericNonGenericBridge selectionService)
        {
            return new InjectionConstructor(
                new ResolvedParameter<IUnityContainer>(),
                selectionService,
                new ResolvedParameter<IDictionariesService>(),
                new ResolvedParameter<ISharedScaffoldingService>(),
                new ResolvedParameter<IHeaderService>("HeadersService"),
                new ResolvedParameter<ILabDialogValidationService>());
        }





        /// <summary>
        /// Registers the new and edit templates for each view. The prefix passed already ends in
        /// Templete, so the resulting names, such as TestViewTempleteEditSample, match what the
        /// dialogs services resolve.
        /// </summary>
        private void RegisterDatabaseOperationServices(IAnimalGenericSelectionService animalGenericSelection, ISampleGenericSelectionService sampleGenericSelection,
            ITestGenericSelectionService testGenericSelection)
        {
            RegisterTempletes(animalGenericSelection, "AnimalViewTemplete");
            RegisterTempletes(sampleGenericSelection, "SampleViewTemplete");
            RegisterTempletes(testGenericSelection, "TestViewTemplete");
        }

        /// <summary>
        /// For the prefix AnimalViewTemplete this produces six names, from
        /// AnimalViewTempleteNewAnimal to AnimalViewTempleteEditTest, two per entity. Only the
        /// EditAnimal registration uses InjectNewAnimalTemplete and receives the animal family
        /// search service as a seventh argument. The other five use the six-argument
        /// InjectTemplete.
        /// </summary>
        private void RegisterTempletes(ISelectionGenericNonGenericBridge selectionService, string name)
        {
            container.RegisterType<IDatabaseOperationService<Animal>, NewAnimalTemplete>(name + "NewAnimal", InjectTemplete(selectionService));
            container.RegisterType<IDatabaseOperationService<Animal>, EditAnimalTemplete>(name + "EditAnimal", InjectNewAnimalTemplete(selectionService));

            container.RegisterType<IDatabaseOperationService<Sample>, NewSampleTemplete>(name + "NewSample", InjectTemplete(selectionService));
            container.RegisterType<IDatabaseOperationService<Sample>, EditSampleTemplete>(name + "EditSample", InjectTemplete(selectionService));

            container.RegisterType<IDatabaseOperationService<Test>, NewTestTemplete>(name + "NewTest", InjectTemplete(selectionService));
            container.RegisterType<IDatabaseOperationService<Test>, EditTestTemplete>(name + "EditTest", InjectTemplete(selectionService));
        }

        /// <summary>
        /// Takes the same first six arguments as InjectTemplete in the same order, then adds
        /// ISearchFamilyService&lt;Animal&gt;. That parameter resolves back to the single instance
        /// built in Initialize.
        /// </summary>
        private static InjectionConstructor InjectNewAnimalTemplete(ISelectionGenericNonGenericBridge selectionService)
        {
            return new InjectionConstructor(new ResolvedParameter<IUnityContainer>(),
                    new ResolvedParameter<IDictionariesService>(),
                    new ResolvedParameter<ILoggerFacade>(),
                    selectionService,
                    new ResolvedParameter<IErrorHandlerService>(),
                    new ResolvedParameter<ISharedScaffoldingService>(),
                    new ResolvedParameter<ISearchFamilyService<Animal>>());
        }

        /// <summary>
        /// Arguments are, in order: container, dictionaries, logger, the fixed selection instance,
        /// error handler and scaffolding. The template constructors must accept them in that order,
        /// and the resolved entries are looked up each time a template is built.
        /// </summary>
        private static InjectionConstructor InjectTemplete(ISelectionGenericNonGenericBridge selectionService)
        {
            return new InjectionConstructor(new ResolvedParameter<IUnityContainer>(),
                new ResolvedParameter<IDictionariesService>(),
                new ResolvedParameter<ILoggerFacade>(),
                selectionService,
                new ResolvedParameter<IErrorHandlerService>(),
                new ResolvedParameter<ISharedScaffoldingService>());
        }

        /// <summary>
        /// The steps run in dependency order. Collective selection services come first, then the
        /// delete templates that the per-view delete dialogs resolve immediately, then the lab
        /// delete dialogs that resolve the dialogs registered just before them. Moving a lab
        /// registration above its view's delete dialogs would make its lookups fail.
        /// </summary>
        private void RegisterDeleteDialogsService(IAnimalGenericSelectionService animalGenericSelection, ISampleGenericSelectionService sampleGenericSelection,
            ITestGenericSelectionService testGenericSelection)
        {
            RegisterCollectiveSelectionService();
            RegisterDeleteTemplates(animalGenericSelection, sampleGenericSelection, testGenericSelection);
            // The multi-selection service is read back from the container, so the dialogs get the
            // same singleton that Initialize registered.
            RegisterDeleteDialogsService(container.Resolve<IAnimalMultiSelectionService>(), "AnimalView");
            RegisterDeleteDialogsService(container.Resolve<ISampleMultiSelectionService>(), "SampleView");
            RegisterDeleteDialogsService(container.Resolve<ITestMultiSelectionService>(), "TestView");
            RegisterLabDeleteDialogsServices("AnimalView");
            RegisterLabDeleteDialogsServices("SampleView");
            RegisterLabDeleteDialogsServices("TestView");
        }

        /// <summary>
        /// Builds a lab delete dialogs service directly from one view's three registered delete
        /// dialogs. It is registered as a singleton under a name such as
        /// TestViewLabDeleteDialogsService.
        /// </summary>
        private void RegisterLabDeleteDialogsServices(string viewName)
        {
            var labSampleDialogs = new LabDeleteDialogsService(
                FindDependency2(viewName, "AnimalDeleteDialogs"),
                FindDependency2(viewName, "SampleDeleteDialogs"),
                FindDependency2(viewName, "TestDeleteDialogs"));

            // The cast sets the registration type to ILabDeleteDialogsService. Without it, the
            // generic argument would be inferred as the concrete class.
            container.RegisterInstance(viewName + "LabDeleteDialogsService", (ILabDeleteDialogsService) labSampleDialogs, new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Resolves the delete dialog named viewName + serviceName and wraps it in a
        /// DependencyOverride. Passed to a resolve, that override replaces every
        /// IDeleteDialogsService dependency.
        /// </summary>
        private DependencyOverride<IDeleteDialogsService> FindDependency(string viewName, string serviceName)
        {
            var firstDialog = container.Resolve<IDeleteDialogsService>(viewName + serviceName);
            return new DependencyOverride<IDeleteDialogsService>(firstDialog);
        }

        /// <summary>
        /// Same lookup as FindDependency, but it returns the dialog itself so it can be passed
        /// straight to a constructor. Resolving an unregistered name here throws.
        /// </summary>
        private IDeleteDialogsService FindDependency2(string viewName, string serviceName)
        {
            var firstDialog = container.Resolve<IDeleteDialogsService>(viewName + serviceName);
            return firstDialog;
        }

        /// <summary>
        /// Builds one view's three delete dialogs as a chain: the test dialog first, then the
        /// sample dialog holding the test dialog, then the animal dialog holding the sample dialog.
        /// For AnimalView it registers AnimalViewTestDeleteDialogs, AnimalViewSampleDeleteDialogs
        /// and AnimalViewAnimalDeleteDialogs in that order, each as a singleton. All three share
        /// the multi-selection service passed in.
        /// </summary>
        private void RegisterDeleteDialogsService(IMultiSelectionService selectionService, string viewName)
        {
            // A DependencyOverride replaces every dependency of its type anywhere in this resolve.
            // This lets the concrete dialog class receive the selection service and the named
            // delete template without being registered itself.
            var testVar = container.Resolve<DeleteDialogGenericTestService>(
                new DependencyOverride<IMultiSelectionService>(selectionService),
                new DependencyOverride<IDatabaseOperationService<Test>>(
                    container.Resolve<IDatabaseOperationService<Test>>(viewName + "DeleteTestTemplate")));
            // Title is set after construction and before registration, so every consumer of the
            // singleton sees it.
            testVar.Title = "Delete Tests";
            container.RegisterInstance<IDeleteDialogsService>(viewName + "TestDeleteDialogs", testVar, new ContainerControlledLifetimeManager());


            // The test dialog is fetched back by its registered name. It is the same object as
            // testVar, because it was registered as an instance.
            var sampleVar = container.Resolve<DeleteDialogGenericSampleService>(
                new DependencyOverride<IDeleteDialogsService>(container.Resolve<IDeleteDialogsService>(viewName + "TestDeleteDialogs")),
                new DependencyOverride<IMultiSelectionService>(selectionService),
                new DependencyOverride<IDatabaseOperationService<Sample>>(
                     container.Resolve<IDatabaseOperationService<Sample>>(viewName + "DeleteSampleTemplate")));
            sampleVar.Title = "Delete Samples";
            container.RegisterInstance<IDeleteDialogsService>(viewName + "SampleDeleteDialogs", sampleVar, new ContainerControlledLifetimeManager());

            // The animal dialog receives the sample dialog, which already holds the test dialog,
            // completing the chain.
            var animalVar = container.Resolve<DeleteDialogGenericAnimalService>(
                new DependencyOverride<IDeleteDialogsService>(container.Resolve<IDeleteDialogsService>(viewName + "SampleDeleteDialogs")),
                new DependencyOverride<IMultiSelectionService>(selectionService),
                new DependencyOverride<IDatabaseOperationService<Animal>>(
                     container.Resolve<IDatabaseOperationService<Animal>>(viewName + "DeleteAnimalTemplate")));
            animalVar.Title = "Delete Animals";
            container.RegisterInstance<IDeleteDialogsService>(viewName + "AnimalDeleteDialogs", animalVar, new ContainerControlledLifetimeManager());
            
        }

        /// <summary>
        /// Registers one collective selection service per view, named AnimalViewCollSel,
        /// SampleViewCollSel and TestViewCollSel. Each pairs that view's multi-selection and
        /// generic selection singletons.
        /// </summary>
        private void RegisterCollectiveSelectionService()
        {
            AnimalViewCollSelReg();
            SampleViewCollReg();
            TestViewCollReg();
        }

        /// <summary>
        /// The overrides supply the test singletons for both selection dependencies of this
        /// resolve. The result is registered once, so later resolves of TestViewCollSel reuse it.
        /// </summary>
        private void TestViewCollReg()
        {
            var testCollectiveSelectionService = container.Resolve<CollectiveSelectionService>(
                new DependencyOverride<IMultiSelectionService>(container.Resolve<ITestMultiSelectionService>()),
                new DependencyOverride<ISelectionGenericNonGenericBridge>(container.Resolve<ITestGenericSelectionService>()));
            container.RegisterInstance<ICollectiveSelectionService<Animal, Sample, Test>>("TestViewCollSel",
                testCollectiveSelectionService, new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Uses the same override pair as the test view, with the sample multi-selection and
        /// generic selection singletons.
        /// </summary>
        private void SampleViewCollReg()
        {
            var sampleCollectiveSelectionService = container.Resolve<CollectiveSelectionService>(
                    new DependencyOverride<IMultiSelectionService>(container.Resolve<ISampleMultiSelectionService>()),
                    new DependencyOverride<ISelectionGenericNonGenericBridge>(container.Resolve<ISampleGenericSelectionService>()));
            container.RegisterInstance<ICollectiveSelectionService<Animal, Sample, Test>>("SampleViewCollSel",
                sampleCollectiveSelectionService, new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Uses the same override pair as the test view, with the animal multi-selection and
        /// generic selection singletons.
        /// </summary>
        private void AnimalViewCollSelReg()
        {
            var animalCollectiveSelectionService = container.Resolve<CollectiveSelectionService>(
                new DependencyOverride<IMultiSelectionService>(container.Resolve<IAnimalMultiSelectionService>()),
                new DependencyOverride<ISelectionGenericNonGenericBridge>(container.Resolve<IAnimalGenericSelectionService>()));
            container.RegisterInstance<ICollectiveSelectionService<Animal, Sample, Test>>("AnimalViewCollSel",
                animalCollectiveSelectionService, new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Registers three delete templates per view under names such as
        /// SampleViewDeleteTestTemplate, which the delete dialogs resolve right away. These keys
        /// are spelled Template, while the new and edit keys contain Templete, so each spelling
        /// must stay as it is.
        /// </summary>
        private void RegisterDeleteTemplates(IAnimalGenericSelectionService animalGenericSelection, ISampleGenericSelectionService sampleGenericSelection, ITestGenericSelectionService testGenericSelection)
        {
            RegisterDeleteTemplateUnit(animalGenericSelection, "AnimalView");
            RegisterDeleteTemplateUnit(sampleGenericSelection, "SampleView");
            RegisterDeleteTemplateUnit(testGenericSelection, "TestView");
        }

        /// <summary>
        /// These registrations are transient. Each resolve by one of these names builds a new
        /// template bound to the given selection instance.
        /// </summary>
        private void RegisterDeleteTemplateUnit(ISelectionGenericNonGenericBridge genericSelection, string viewName)
        {
            container.RegisterType<IDatabaseOperationService<Animal>, DeleteAnimalTemplete>(viewName + "DeleteAnimalTemplate", InjectDeleteTemplate(genericSelection));
            container.RegisterType<IDatabaseOperationService<Sample>, DeleteSampleTemplete>(viewName + "DeleteSampleTemplate", InjectDeleteTemplate(genericSelection));
            container.RegisterType<IDatabaseOperationService<Test>, DeleteTestTemplete>(viewName + "DeleteTestTemplate", InjectDeleteTemplate(genericSelection));
        }

        /// <summary>
        /// Same six arguments in the same order as InjectTemplete, so the delete templates need a
        /// constructor with that signature.
        /// </summary>
        private static InjectionConstructor InjectDeleteTemplate(ISelectionGenericNonGenericBridge genericSelection)
        {
            return new InjectionConstructor(
                    new ResolvedParameter<IUnityContainer>(),
                    new ResolvedParameter<IDictionariesService>(),
                    new ResolvedParameter<ILoggerFacade>(),
                    genericSelection,
                    new ResolvedParameter<IErrorHandlerService>(),
                    new ResolvedParameter<ISharedScaffoldingService>());
        }
    }

}
