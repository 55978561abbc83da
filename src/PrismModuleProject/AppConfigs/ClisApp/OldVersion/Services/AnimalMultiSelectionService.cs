/*
 * Tracks the animals, samples and tests a user has selected in three lists, each refreshed by its
 * own command. A view passes the selected items as an IList. The handler matches them by Id
 * against the model service's Collection, Child or GrandChild and stores the model's own
 * instances. It then publishes the new count on an event-aggregator event. Setting SelectedAnimals
 * also rebuilds SelectedAS, the flattened samples of those animals, and only these two properties
 * raise change notifications.
 */
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Prism.Events;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class AnimalMultiSelectionService : BindableBase, IAnimalMultiSelectionService, IMultiSelectionService
    {
        private IUnityContainer container;
        private IEventAggregator eventAggregator = null;
        private IAnimalModelService animalModel = null;

        private List<Animal> selectedAnimals;
        /// <summary>
        /// Setting this list always recomputes SelectedAS by concatenating each animal's Samples in
        /// list order, even when SetProperty finds the value unchanged. A null list, or an animal
        /// whose Samples is null, makes SelectMany throw.
        /// </summary>
        public List<Animal> SelectedAnimals
        {
            get { return selectedAnimals; }
            set
            {
                SetProperty(ref selectedAnimals, value);
                SelectedAS = selectedAnimals.SelectMany(a => a.Samples).ToList();
            }
        }
        private List<Sample> selectedAS;
        public List<Sample> SelectedAS
        {
            get { return selectedAS; }
            set { SetProperty(ref selectedAS, value); }
        }
        private List<Sample> selectedSamples;
        public List<Sample> SelectedSamples
        {
            get { return selectedSamples; }
            // Unlike the two properties above, this setter and the SelectedTests setter only store
            // the value and raise no PropertyChanged, so bound views are not told of changes.
            set { if (selectedSamples != value) { selectedSamples = value; } }
        }
        private List<Test> selectedTests;
        public List<Test> SelectedTests
        {
            get { return selectedTests; }
            set { if (selectedTests != value) { selectedTests = value; } }
        }

        public AnimalMultiSelectionService(IUnityContainer conatainer)
        {
            this.container = conatainer;
            eventAggregator = container.Resolve<IEventAggregator>();
            animalModel = container.Resolve<IAnimalModelService>();

            // SelectedAnimals is set through its setter, so SelectedAS also starts as an empty
            // list.
            SelectedAnimals = new List<Animal>();
            SelectedSamples = new List<Sample>();
            SelectedTests = new List<Test>();
        }

        //SelectionChanged
        private MyDelegateCommand SelectionChangedCommandA;
        public MyDelegateCommand AnimalSelectionChanged
        {
            get
            {
                // Created once on first read; the can-execute delegate accepts any parameter, so
                // the command is always enabled.
                if (SelectionChangedCommandA == null) SelectionChangedCommandA = new MyDelegateCommand(OnAnimalSelectionChanged, (obj => true));
                return SelectionChangedCommandA;
            }
        }
        private void OnAnimalSelectionChanged(object parameter)
        {
            // The parameter must be a non-null IList whose items are all Animal; otherwise the
            // foreach throws before any state changes.
            System.Collections.IList collection = parameter as System.Collections.IList;
            List<Animal> lstAnimals = new List<Animal>();
            foreach (Animal item in collection)
            {
                lstAnimals.Add(item);
            }
            // Each call resolves the model service from the container again, and this local, not
            // the field, supplies the collection joined against.
            IAnimalModelService animalModel = container.Resolve<IAnimalModelService>();

            // The join keeps the selection's order and returns the model's instances: selecting
            // Ids 3 then 1 against a collection holding 1, 2, 3 gives the model's animals 3 and 1.
            // Selected items with no matching Id are dropped, and an Id present twice in the model
            // yields two entries.
            var FilteredAnimals =
                from animal in lstAnimals
                join animalb in animalModel.Collection on animal.Id equals animalb.Id
                select animalb;

            SelectedAnimals = FilteredAnimals.ToList();

            // Subscribers get only the count; they read the list itself from this service.
            eventAggregator.GetEvent<AVAnimalSelectionChanged>().Publish(SelectedAnimals.Count);
        }

        private MyDelegateCommand SelectionChangedCommandS;
        public MyDelegateCommand SampleSelectionChanged
        {
            get
            {
                if (SelectionChangedCommandS == null) SelectionChangedCommandS = new MyDelegateCommand(OnSampleSelectionChanged, (obj => true));
                return SelectionChangedCommandS;
            }
        }
        private void OnSampleSelectionChanged(object parameter)
        {
            System.Collections.IList collection = parameter as System.Collections.IList;
            List<Sample> lstSamples = new List<Sample>();
            foreach (Sample item in collection)
            {
                lstSamples.Add(item);
            }
            IAnimalModelService animalModel = container.Resolve<IAnimalModelService>();

            var FilteredSamples =
                from sample in lstSamples
                join sampleb in animalModel.Child on sample.Id equals sampleb.Id
                select sampleb;

            SelectedSamples = FilteredSamples.ToList();

            eventAggregator.GetEvent<AVSampleSelectionChanged>().Publish(SelectedSamples.Count);
        }

        private MyDelegateCommand SelectionChangedCommandT;
        public MyDelegateCommand TestSelectionChanged
        {
            get
            {
                if (SelectionChangedCommandT == null) SelectionChangedCommandT = new MyDelegateCommand(OnTestSelectionChanged, (obj => true));
                return SelectionChangedCommandT;
            }
        }
        private void OnTestSelectionChanged(object parameter)
        {
            System.Collections.IList collection = parameter as System.Collections.IList;
            List<Test> lstTests = new List<Test>();
            foreach (Test item in collection)
            {
                lstTests.Add(item);
            }
            IAnimalModelService animalModel = container.Resolve<IAnimalModelService>();

            var FilteredTests =
                from test in lstTests
                join testb in animalModel.GrandChild on test.Id equals testb.Id
                select testb;

            SelectedTests = FilteredTests.ToList();

            eventAggregator.GetEvent<AVTestSelectionChanged>().Publish(SelectedTests.Count);
        }
    }
}
