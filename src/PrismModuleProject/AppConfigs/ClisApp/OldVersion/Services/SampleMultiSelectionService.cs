/*
 * Keeps the current multi-selection of animals, samples and tests for grid views and tells
 * listeners how many items each selection holds. Each of the three commands receives the view's
 * selected items as an IList, casts them to the entity type, and joins them by Id against the
 * matching collection of the resolved ISampleModelService: GrandChild for animals, Collection for
 * samples and Child for tests. The joined list replaces the stored selection, and its count is
 * published through the event aggregator. The constructor starts all three lists empty, so they
 * are not null before the first selection change.
 */
using Unity;
using Prism.Events;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class SampleMultiSelectionService : Prism.Mvvm.BindableBase, ISampleMultiSelectionService
    {

        /// <summary>
        /// Used once to resolve the event aggregator and again on every selection change to resolve
        /// the sample model.
        /// </summary>
        private IUnityContainer container;

        private List<Animal> selectedAnimals;
        public List<Animal> SelectedAnimals
        {
            get { return selectedAnimals; }
            // Stores the list only when it is a different reference; this setter raises no
            // property-changed event.
            set
            {
                if (selectedAnimals != value)
                {
                    selectedAnimals = value;
                }
            }
        }

        private List<Sample> selectedSamples;

        public List<Sample> SelectedSamples
        {
            get { return selectedSamples; }
            set
            {
                if (selectedSamples != value)
                {
                    selectedSamples = value;
                }
            }
        }

        public List<Sample> SelectedAS { get; set; }

        private List<Test> selectedTests;

        public List<Test> SelectedTests
        {
            get { return selectedTests; }
            set
            {
                if (selectedTests != value)
                {
                    selectedTests = value;
                }
            }
        }

        IEventAggregator eventAggregator = null;
        public SampleMultiSelectionService(IUnityContainer conatainer)
        {
            this.container = conatainer;
            // Resolved once here and shared by all three handlers.
            eventAggregator = container.Resolve<IEventAggregator>();
            SelectedAnimals = new List<Animal>();
            SelectedSamples = new List<Sample>();
            SelectedTests = new List<Test>();
        }

        private MyDelegateCommand SelectionChangedCommandA;
        /// <summary>
        /// Created on first access and then reused; its can-execute check always returns true.
        /// </summary>
        public MyDelegateCommand AnimalSelectionChanged
        {
            get
            {
                if (SelectionChangedCommandA == null)
                    SelectionChangedCommandA = new MyDelegateCommand(OnAnimalSelectionChanged, (obj) => true);
                return SelectionChangedCommandA;
            }
        }

        /// <summary>
        /// Expects an IList of Animal. A parameter that is not an IList leaves parameters null, so
        /// the loop throws, and an item of another type fails the cast.
        /// </summary>
        void OnAnimalSelectionChanged(object parameter)
        {
            IList parameters = parameter as IList;

            List<Animal> RealSelection = new List<Animal>();
            foreach (var param in parameters)
                RealSelection.Add((Animal)param);

            ISampleModelService iSampleModelService = container.Resolve<ISampleModelService>();
            // Keeps only selected animals whose Id exists in GrandChild and returns the model's
            // instance. Example: selected Ids 3 and 7 with only 7 in GrandChild give one item, and
            // an Id present twice in GrandChild gives two.
            IEnumerable<Animal> result = RealSelection.Join(
                iSampleModelService.GrandChild,
                animal => animal.Id,
                animalb => animalb.Id,
                (animal, animalb) => animalb);

            SelectedAnimals = result.ToList();

            // Subscribers get only the count, 1 in the example above, and must read
            // SelectedAnimals for the items.
            eventAggregator.GetEvent<SVAnimalSelectionChanged>()
                .Publish(SelectedAnimals.Count);
        }


        private MyDelegateCommand SelectionChangedCommandS;
        public MyDelegateCommand SampleSelectionChanged
        {
            get
            {
                if (SelectionChangedCommandS == null)
                    SelectionChangedCommandS = new MyDelegateCommand(OnSampleSelectionChanged, (obj) => true);
                return SelectionChangedCommandS;
            }
        }

        /// <summary>
        /// Follows the same steps as the animal handler, but for Sample items joined against the
        /// model's Collection.
        /// </summary>
        void OnSampleSelectionChanged(object parameter)
        {
            IList parameters = parameter as IList;

            List<Sample> RealSelection = new List<Sample>();
            foreach (var param in parameters)
                RealSelection.Add((Sample)param);

            ISampleModelService iSampleModelService = container.Resolve<ISampleModelService>();
            IEnumerable<Sample> result = RealSelection.Join(
                iSampleModelService.Collection,
                sample => sample.Id,
                sampleb => sampleb.Id,
                (sample, sampleb) => sampleb);

            SelectedSamples = result.ToList();

            eventAggregator.GetEvent<SVSampleSelectionChanged>()
                .Publish(SelectedSamples.Count);
        }


        private MyDelegateCommand SelectionChangedCommandT;
        public MyDelegateCommand TestSelectionChanged
        {
            get
            {
                if (SelectionChangedCommandT == null)
                    SelectionChangedCommandT = new MyDelegateCommand(OnTestSelectionChanged, (obj) => true);
                return SelectionChangedCommandT;
            }
        }

        /// <summary>
        /// Follows the same steps again, for Test items joined against the model's Child
        /// collection.
        /// </summary>
        void OnTestSelectionChanged(object parameter)
        {
            IList parameters = parameter as IList;

            List<Test> RealSelection = new List<Test>();
            foreach (var param in parameters)
                RealSelection.Add((Test)param);

            ISampleModelService iSampleModelService = container.Resolve<ISampleModelService>();
            IEnumerable<Test> result = RealSelection.Join(
                iSampleModelService.Child,
                test => test.Id,
                testb => testb.Id,
                (test, testb) => testb);

            SelectedTests = result.ToList();

            eventAggregator.GetEvent<SVTestSelectionChanged>()
                .Publish(SelectedTests.Count);
        }
    }
}
