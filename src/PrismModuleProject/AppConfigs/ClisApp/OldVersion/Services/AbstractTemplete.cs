/*
 * Base for record operations on Animal, Sample and Test entities. Each public SaveRecord,
 * UpdateRecord and DeleteRecord call runs its operation and then the subclass's OnSelection hook
 * inside the shared scaffolding's TryCatchThrow, with a LogInfo call passed as the second
 * delegate. Save and delete go to the model service picked from the entry's runtime type, while
 * editing is left to subclasses. The constructor resolves the three model services from the
 * container and builds six refreshers for subclasses to use.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    using VELRATOR.ModelModuleProject.ClisModel;
    using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
    using VELRATOR.ServicesModuleProject.Interfaces;
    using Prism.Logging;
    using Unity;
    using System;

    public abstract class AbstractTemplete<T> : IDatabaseOperationService<T> where T : class
    {
        #region Fields

        protected IUnityContainer container;

        protected IAnimalModelService animalModel;

        protected ISampleModelService sampleModel;

        protected ITestModelService testModel;

        protected ILoggerFacade logger = null;

        protected ISelectionGenericNonGenericBridge selection;

        protected IDictionariesService dictionariesService;

        protected IErrorHandlerService errorHandler;

        protected ISharedScaffoldingService sharedScaffoldingService;

        protected RefreshModelsOnAnimal animalRefresher;

        protected RefreshModelsOnSample sampleRefresher;

        protected RefreshModelsOnTest testRefresher;

        protected RefreshModelsOnAnimalDelete animalDeleteRefresher;

        protected RefreshModelsOnSampleDelete sampleDeleteRefresher;

        protected RefreshModelsOnTestDelete testDeleteRefresher;
        #endregion

        #region Constructors

        /// <summary>
        /// The three model services are resolved from the container rather than injected, so the
        /// container must already have them registered when a subclass is built.
        /// </summary>
        protected AbstractTemplete(IUnityContainer container, IDictionariesService dictionariesService, ILoggerFacade logger, ISelectionGenericNonGenericBridge selection, IErrorHandlerService errorHandler, ISharedScaffoldingService sharedScaffoldingService)
        {
            this.container = container;
            this.animalModel = container.Resolve<IAnimalModelService>();
            this.sampleModel = container.Resolve<ISampleModelService>();
            this.testModel = container.Resolve<ITestModelService>();
            this.selection = selection;
            this.logger = logger;
            this.dictionariesService = dictionariesService;
            this.errorHandler = errorHandler;
            this.sharedScaffoldingService = sharedScaffoldingService;
            // The refreshers read this.logger and this.errorHandler, so they must be created after
            // those fields are assigned; moved above those assignments, they would receive null.
            animalRefresher = new RefreshModelsOnAnimal(this.container, this.logger, this.errorHandler);
            sampleRefresher = new RefreshModelsOnSample(this.container, this.logger, this.errorHandler);
            testRefresher = new RefreshModelsOnTest(this.container, this.logger, this.errorHandler);
            animalDeleteRefresher = new RefreshModelsOnAnimalDelete(this.container, this.logger, this.errorHandler);
            sampleDeleteRefresher = new RefreshModelsOnSampleDelete(this.container, this.logger, this.errorHandler);
            testDeleteRefresher = new RefreshModelsOnTestDelete(this.container, this.logger, this.errorHandler);
        }
        #endregion
        #region Methods
        public void SaveRecord(T entry)
        {
            sharedScaffoldingService.TryCatchThrow(() =>
            {
                Save(entry);
                // OnSelection is reached only if Save returned without throwing, because both run
                // in order inside the same delegate.
                OnSelection(entry);
            }, () =>
            {
                LogInfo(entry);
            });
        }
        public void UpdateRecord(T entry, T edited)
        {
            sharedScaffoldingService.TryCatchThrow(() =>
            {
                Edit(entry, edited);
                // OnSelection receives the original entry, not the edited copy.
                OnSelection(entry);
            }, () =>
            {
                LogInfo(entry);
            });
        }
        public void DeleteRecord(T entry)
        {
            sharedScaffoldingService.TryCatchThrow(() =>
            {
                Delete(entry);
                OnSelection(entry);
            }, () =>
            {
                LogInfo(entry);
            });

        }
        /// <summary>
        /// The check follows the entry's runtime type, not T. A null entry matches none of the
        /// three checks and ends in the "Not known type!" exception, as does any other class.
        /// </summary>
        private IGenericParentModelService<T> GetModel(T obj)
        {
            if (obj is Animal)
            {
                return animalModel as IGenericParentModelService<T>;
            }
            if (obj is Sample)
            {
                return sampleModel as IGenericParentModelService<T>;
            }
            if (obj is Test)
            {
                return testModel as IGenericParentModelService<T>;
            }
            throw new Exception("Not known type!");

        }
        public void Save(T entry)
        {
            GetModel(entry).Save(entry);

        }

        /// <summary>
        /// Public and abstract because each entity type edits differently; UpdateRecord depends on
        /// it and does not use GetModel.
        /// </summary>
        public abstract void Edit(T entry, T edited);

        /// <summary>
        /// Private, so deletion is only reached through DeleteRecord and always goes through its
        /// wrapper and selection hook.
        /// </summary>
        private void Delete(T entry)
        {
            GetModel(entry).DeleteEntity(entry);
        }

        protected abstract void LogInfo(T entry);

        protected abstract void OnSelection(T entry);
        #endregion
    }
}
