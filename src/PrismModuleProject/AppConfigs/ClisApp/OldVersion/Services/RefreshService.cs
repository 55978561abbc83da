/*
 * Keeps WPF collection views and model collections in step with the database after records change.
 * RefreshService reloads every record of its model service, then on the UI thread refreshes the
 * three views through the RefreshFilters delegate that a subclass assigns, runs the optional
 * RefreshItemSources callback and restores the saved selection. The RefreshModels classes instead
 * patch single entries after an animal is saved or deleted. Their shared RefreshSelections saves
 * all three selection services, runs the change, restores them, applies a final selection update
 * and then notifies parent selection, in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Logging;
using Unity;
using System.Threading.Tasks;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services {
    public abstract class RefreshService<P, S, T> where P : class where S : class where T : class {
        private Action refreshItemSources;
        /// <summary>
        /// Must be assigned in the derived constructor before RefreshView runs, because RefreshView
        /// calls it without a null check; one of the three RefreshXFilters methods below is the
        /// intended target.
        /// </summary>
        protected Action<ICollectionView, ICollectionView, ICollectionView> RefreshFilters;

        private ISelectionGenericNonGenericBridge selectionService;
        protected IGenericModelService<P, S, T> modelService;
        private ISharedScaffoldingService scaffoldingService;

        private IFilterService animalFilter;
        private IFilterService sampleFilter;
        private IFilterService testFilter;

        /// <summary>
        /// Optional callback, invoked with a null-conditional call, so leaving it unset simply
        /// skips that step.
        /// </summary>
        public Action RefreshItemSources {
            get {
                return refreshItemSources;
            }

            set {
                refreshItemSources = value;
            }
        }

        public RefreshService(ISelectionGenericNonGenericBridge selectionService,
                              IGenericModelService<P, S, T> modelService,
                              ISharedScaffoldingService scaffoldingService,
                              IFilterService animalFilter,
                              IFilterService sampleFilter,
                              IFilterService testFilter) {
            this.selectionService = selectionService;
            this.modelService = modelService;
            this.scaffoldingService = scaffoldingService;
            this.animalFilter = animalFilter;
            this.sampleFilter = sampleFilter;
            this.testFilter = testFilter;
        }

        public async Task RefreshView(ICollectionView animalView,
                                      ICollectionView sampleView,
                                      ICollectionView testView) {
            // Selection is saved before the reload so it can be reapplied once the collections
            // hold the freshly queried items.
            selectionService.SaveSelection();

            // QueryAllAsync is handed over as the loader that GetAllRecords3 uses to fetch the
            // records.
            await modelService.GetAllRecords3(modelService.QueryAllAsync);

            // The work is marshalled to the UI thread because the views are bound to UI controls;
            // views are refreshed first, then item sources, then the saved selection is loaded and
            // parent selection is raised last so it sees the restored selection.
            await Task.Run(() => {
                scaffoldingService.UIThread(() => {
                    RefreshFilters(animalView, sampleView, testView);
                    RefreshItemSources?.Invoke();
                    selectionService.LoadSelection();
                    selectionService.OnParentSelection();
                });
            });
        }

        /// <summary>
        /// Pairs views with model collections when Animal is the main model: animals with
        /// Collection, samples with Child, tests with GrandChild.
        /// </summary>
        protected void RefreshAnimalFilters(ICollectionView animalView,
                                            ICollectionView sampleView,
                                            ICollectionView testView) {

            RefreshFilter(animalView, modelService.Collection, animalFilter);
            RefreshFilter(sampleView, modelService.Child, sampleFilter);
            RefreshFilter(testView, modelService.GrandChild, testFilter);
        }

        /// <summary>
        /// When Sample is the main model, animals map to GrandChild, samples to Collection and
        /// tests to Child.
        /// </summary>
        protected void RefreshSampleFilters(ICollectionView animalView,
                                            ICollectionView sampleView,
                                            ICollectionView testView) {

            RefreshFilter(animalView, modelService.GrandChild, animalFilter);
            RefreshFilter(sampleView, modelService.Collection, sampleFilter);
            RefreshFilter(testView, modelService.Child, testFilter);
        }

        /// <summary>
        /// When Test is the main model, tests map to Collection, samples to Child and animals to
        /// GrandChild.
        /// </summary>
        protected void RefreshTestFilters(ICollectionView animalView,
                                          ICollectionView sampleView,
                                          ICollectionView testView) {

            RefreshFilter(animalView, modelService.GrandChild, animalFilter);
            RefreshFilter(sampleView, modelService.Child, sampleFilter);
            RefreshFilter(testView, modelService.Collection, testFilter);
        }

        private void RefreshFilter<C>(ICollectionView collectionView,
                                      System.Collections.ObjectModel.ObservableCollection<C> collection,
                                      IFilterService myFilter) {

            // Refresh makes the view re-run its filter, sort and grouping over the current source
            // items.
            collectionView.Refresh();
        }
    }

    /// <summary>
    /// The main model is Animal model 
    /// Child model is an Sample model 
    /// Grand child model is an Test model
    /// </summary>
    public class RefreshAnimalModelAndViewService: RefreshService<Animal,Sample,Test>, IRefreshService {

        public RefreshAnimalModelAndViewService(ISelectionGenericNonGenericBridge selectionService,
                                                IGenericModelService<Animal, Sample, Test> modelService,
                                                ISharedScaffoldingService scaffoldingService,
                                                IFilterService animalFilter,
                                                IFilterService sampleFilter,
                                                IFilterService testFilter)
        : base(selectionService, modelService, scaffoldingService, animalFilter, sampleFilter, testFilter) {

            // Selects the Animal-as-main mapping, which satisfies the requirement that
            // RefreshFilters is set before RefreshView.
            RefreshFilters = RefreshAnimalFilters;
        }

        /// <summary>
        /// Hides the base method with new; a call through a
        /// RefreshService&lt;Animal,Sample,Test&gt; reference reaches the base version directly,
        /// with the same result since this only forwards.
        /// </summary>
        public new async Task RefreshView(ICollectionView animalView, 
                                          ICollectionView sampleView, 
                                          ICollectionView testView) {

            await base.RefreshView(animalView, sampleView, testView);
        }

    }

    public abstract class RefreshModelsAbstract {
        protected IUnityContainer container;
        protected ILoggerFacade logger;
        protected IErrorHandlerService errorHandler;

        protected IAnimalModelService animalModel;
        protected ISampleModelService sampleModel;
        protected ITestModelService testModel;

        protected ISelectionGenericNonGenericBridge animalSelection;
        protected ISelectionGenericNonGenericBridge sampleSelection;
        protected ISelectionGenericNonGenericBridge testSelection;

        /// <summary>
        /// The model and selection services are resolved here, so the container must already hold
        /// their registrations when this object is built.
        /// </summary>
        public RefreshModelsAbstract(IUnityContainer container, ILoggerFacade logger, IErrorHandlerService errorHandler) {
            this.container = container;

            animalModel = this.container.Resolve<IAnimalModelService>();
            sampleModel = this.container.Resolve<ISampleModelService>();
            testModel = this.container.Resolve<ITestModelService>();

            // Resolved by their specific interfaces but stored as the bridge type, which
            // RefreshSelections drives uniformly.
            animalSelection = this.container.Resolve<IAnimalGenericSelectionService>();
            sampleSelection = this.container.Resolve<ISampleGenericSelectionService>();
            testSelection = this.container.Resolve<ITestGenericSelectionService>();

            this.logger = logger;
            this.errorHandler = errorHandler;
        }

        #region Refresh common code

        protected void RefreshSelections<T>(T entry,
                                            Action<T> action,
                                            Action<T> updateSelection) {

            // Saved before the change so the selections survive items being replaced or removed in
            // the collections.
            animalSelection.SaveSelection();
            sampleSelection.SaveSelection();
            testSelection.SaveSelection();

            action(entry);

            // Restored only after the action has finished modifying the collections.
            animalSelection.LoadSelection();
            sampleSelection.LoadSelection();
            testSelection.LoadSelection();

            // Runs after LoadSelection so it can override the restored selection, for example to
            // point at a newly added animal.
            updateSelection(entry);

            animalSelection.OnParentSelection();
            sampleSelection.OnParentSelection();
            testSelection.OnParentSelection();
        }

        protected void UpdateRelatedAnimals(Animal animal) {
            // Finds the UI entry by IdStr and passes QueryFirst so the service can reload that
            // entity by the same IdStr.
            animalModel.UpdateEditedEntityDbToUI(a => a.IdStr == animal.IdStr,
                                                 animalModel.Collection,
                                                 animal.IdStr,
                                                 animalModel.QueryFirst);
        }

        protected void UpdateRelatedSamples(List<Sample> samples) {
            for (int i = 0; i < samples.Count; ++i) {

                var sampleParent = samples[i];
                // Copied into a local so each predicate closure captures its own sample rather
                // than the loop index.
                sampleModel.UpdateEditedEntityDbToUI(a => a.LabNr == sampleParent.LabNr,
                                                     sampleModel.Collection,
                                                     sampleParent.LabNr,
                                                     sampleModel.QueryFirst);
            }
        }

        protected void UpdateRelatedTests(List<Sample> samples) {
            for (int i = 0; i < samples.Count; ++i) {
                // Visits every test of every sample; two samples with three and two tests give
                // five update calls.
                for (int j = 0; j < samples[i].Tests.Count; ++j) {

                    var testParent = samples[i].Tests[j];
                    testModel.UpdateEditedEntityDbToUI(a => a.TestId == testParent.TestId,
                                                       testModel.Collection,
                                                       testParent.TestId,
                                                       testModel.QueryFirst);
                }
            }
        }

        #endregion
    }

    public class RefreshModelsOnAnimal : RefreshModelsAbstract {
        public RefreshModelsOnAnimal(IUnityContainer container, ILoggerFacade logger, IErrorHandlerService errorHandler)
            : base(container, logger, errorHandler) {
        }

        public void RefreshModels(Animal modifedAnimal, bool isNew) {
            // After the update, the selected animal becomes the collection entry with the same Id,
            // or null if FirstOrDefault finds none.
            RefreshSelections(modifedAnimal,
                              entry => {
                                  // Reloads the animal through a new ClisCtx by IdStr, so its
                                  // samples and tests below come from the database rather than the
                                  // edited instance.
                                  var animal = animalModel.QueryFirst(new ClisCtx(), entry.IdStr);

                                  // A new animal is added first so the update step that follows
                                  // can find it in the collection.
                                  if (isNew) {
                                      AddNewAnimal(animal);
                                  }

                                  UpdateRelatedAnimals(animal);
                                  UpdateRelatedSamples(animal.Samples);
                                  UpdateRelatedTests(animal.Samples);
                              },
                              entry => animalSelection.SelectedAnimal = animalModel.Collection.FirstOrDefault(a => a.Id == entry.Id)
            );
        }

        private void AddNewAnimal(Animal animal) {
            // Matches the existing entry by Id while loading the database copy by IdStr.
            animalModel.AddNewFromDbToModel(a => a.Id == animal.Id,
                                            animalModel.Collection,
                                            animal.IdStr,
                                            animalModel.QueryFirst);
        }
    }

    public class RefreshModelsOnAnimalDelete : RefreshModelsAbstract {

        public RefreshModelsOnAnimalDelete(IUnityContainer container, ILoggerFacade logger, IErrorHandlerService errorHandler)
            : base(container, logger, errorHandler) {
        }

        public void RefreshModels(Animal deletedAnimal) {
            // The final selection update is empty because the deleted animal has nothing left to
            // select.
            RefreshSelections(deletedAnimal,
                              entry => {
                                  // Removal runs animal, then samples, then tests; the sample and
                                  // test lists are read from the passed deletedAnimal, not from
                                  // the collection entry.
                                  var animal = HandleAnimalModel(entry);
                                  HandleSampleModel(entry);
                                  HandleTestModel(entry);
                              },
                              entry => { }
            );
        }

        /// <summary>
        /// Removes tests matched by TestId. Removing a test that is not in the collection leaves it
        /// unchanged.
        /// </summary>
        private void HandleTestModel(Animal entry) {
            var samples = entry.Samples;
            for (int i = 0; i < samples.Count; ++i) {
                for (int j = 0; j < samples[i].Tests.Count; ++j) {
                    // Each test is looked up in testModel.Collection through
                    // GenericModel.IdStrPredicate, and the instance found there, not the one
                    // hanging off the deleted animal, is what gets removed.
                    testModel.Collection.Remove(testModel.Collection.FirstOrDefault(GenericModel.IdStrPredicate(samples[i].Tests[j])));
                }
            }
        }

        /// <summary>
        /// Removes samples matched by LabNr, so only instances held by the collection are taken out.
        /// </summary>
        private void HandleSampleModel(Animal entry) {
            var samples = entry.Samples;
            for (int i = 0; i < samples.Count; ++i) {
                // Same lookup as for tests, applied to each sample of the deleted animal.
                sampleModel.Collection.Remove(sampleModel.Collection.FirstOrDefault(GenericModel.IdStrPredicate(samples[i])));
            }
        }

        private Animal HandleAnimalModel(Animal entry) {
            // Matched by Id; if nothing matches, Remove receives null and returns false without
            // changing the collection, and null is returned.
            var animal = animalModel.Collection.FirstOrDefault(a => a.Id == entry.Id);
            animalModel.Collection.Remove(animal);
            return animal;
        }
    }
}
