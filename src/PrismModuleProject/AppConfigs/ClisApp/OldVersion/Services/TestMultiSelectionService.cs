/*
 * Tracks which animals, samples and tests are currently multi-selected, fed by three commands
 * whose handlers each receive the selected items as a list. Each handler casts the items to the
 * entity type and joins them by Id against the matching collection of the resolved
 * ITestModelService: GrandChild for animals, Child for samples, Collection for tests. It stores
 * the matched model instances and publishes their count through the event aggregator. The
 * aggregator is resolved once in the constructor, while the model service is resolved again on
 * every selection change.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Prism.Events;
using Prism.Mvvm;
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class TestMultiSelectionService : BindableBase, ITestMultiSelectionService
    {
        private readonly IUnityContainer container;
        /// <summary>
        /// The setter only swaps the list reference, so readers share whatever list was last
        /// assigned; changes are announced by the count events, not by property notifications.
        /// </summary>
        public List<Animal> SelectedAnimals
        {
            get { return selectedAnimals; }
            set
            {
                if (selectedAnimals != value)
                {
                    selectedAnimals = value;
                }
            }
        }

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

        List<Animal> selectedAnimals;
        List<Sample> selectedSamples;
        List<Test> selectedTests;

        IEventAggregator eventAggregator = null;

        /// <summary>
        /// The three lists start empty so the getters return an empty list, not null, before the
        /// first selection arrives.
        /// </summary>
        public TestMultiSelectionService(IUnityContainer conatainer)
        {
            container = conatainer;
            eventAggregator = container.Resolve<IEventAggregator>();
            SelectedAnimals = new List<Animal>();
            SelectedSamples = new List<Sample>();
            SelectedTests = new List<Test>();
        }

        // Animal Selection
        MyDelegateCommand SelectionChangedCommandA;

        /// <summary>
        /// The command is created on first access and then reused, so every binding gets the same
        /// instance; its can-execute check always returns true.
        /// </summary>
        public MyDelegateCommand AnimalSelectionChanged
        {
            get
            {
                if (SelectionChangedCommandA == null) SelectionChangedCommandA = new MyDelegateCommand(OnAnimalSelectionChanged, (obj) => { return true; });
                return SelectionChangedCommandA;
            }
        }

        /// <summary>
        /// Stores the model's own instances rather than the passed-in objects, in the order of the
        /// incoming list; for example, incoming Ids 3 and 7 with only Id 3 in GrandChild leave one
        /// animal selected and publish 1.
        /// </summary>
        private void OnAnimalSelectionChanged(object parameter)
        {
            var l = parameter as IList;
            List<Animal> localAnimals = new List<Animal>();
            foreach (var i in l)
                localAnimals.Add((Animal)i);
            // Resolved on each call, so the join always runs against the model service the
            // container currently returns.
            ITestModelService sampleModel = container.Resolve<ITestModelService>();
            var joinResult = (from animal in localAnimals join animalb in sampleModel.GrandChild 
                              on animal.Id equals animalb.Id select animalb);
            SelectedAnimals = joinResult.ToList();
            // Only the count is published; subscribers that need the animals read SelectedAnimals.
            eventAggregator.GetEvent<TVAnimalSelectionChanged>().Publish(SelectedAnimals.Count);
        }

        // Sample selection

        MyDelegateCommand SelectionChangedCommandS;

        public MyDelegateCommand SampleSelectionChanged
        {
            get
            {
                if (SelectionChangedCommandS == null) SelectionChangedCommandS = new MyDelegateCommand(OnSampleSelectionChanged, (obj) => { return true; });
                return SelectionChangedCommandS;
            }
        }

        /// <summary>
        /// Same steps as the animal handler, but matches samples against the model's Child
        /// collection.
        /// </summary>
        private void OnSampleSelectionChanged(object parameter)
        {
            var l = parameter as IList;
            List<Sample> localSamples = new List<Sample>();
            foreach (var i in l)
                localSamples.Add((Sample)i);
            ITestModelService sampleModel = container.Resolve<ITestModelService>();
            var joinResult = (from sample in localSamples
                              join sampleb in sampleModel.Child on sample.Id equals sampleb.Id select sampleb);
            SelectedSamples = joinResult.ToList();
            eventAggregator.GetEvent<TVSampleSelectionChanged>().Publish(SelectedSamples.Count);
        }

        // Test selection
        MyDelegateCommand SelectionChangedCommandT;

        public MyDelegateCommand TestSelectionChanged
        {
            get
            {
                if (SelectionChangedCommandT == null) SelectionChangedCommandT = new MyDelegateCommand(OnTestSelectionChanged, (obj) => { return true; });
                return SelectionChangedCommandT;
            }
        }

        /// <summary>
        /// Same steps as the animal handler, but matches tests against the model's Collection and
        /// publishes their count.
        /// </summary>
        private void OnTestSelectionChanged(object parameter)
        {
            var l = parameter as IList;
            List<Test> localTests = new List<Test>();
            foreach (var i in l)
                localTests.Add((Test)i);
            ITestModelService clisModel = container.Resolve<ITestModelService>();
            var joinResult = (from test in localTests
                              join testb in clisModel.Collection on test.Id equals testb.Id select testb);
            SelectedTests = joinResult.ToList();
            eventAggregator.GetEvent<TVTestSelectionChanged>().Publish(SelectedTests.Count);
        }

        public List<Sample> SelectedAS { get; set; }
    }
}
