/*
 * Turns the sample view's selection events into status-bar texts. The constructor takes the event
 * aggregator from the Unity container and subscribes three handlers, each turning a published
 * count into text on statusVM.
 */
using Unity;
using Prism.Events;
using Prism.Mvvm;
using System;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// The status bar of the sample view: the counts its selection services publish.
    /// </summary>
    public class SVStatusBarViewModel: BindableBase, IStatusBarViewModel
    {

        private StatusBarViewModel statusVm;
        /// <summary>
        /// A plain property with no change notification, so bindings only see the instance the
        /// constructor sets unless they re-read it.
        /// </summary>
        public StatusBarViewModel statusVM
        {
            get => statusVm;
            set => statusVm = value;
        }

        IUnityContainer container = null;
        IEventAggregator eventAggregator = null;

        public SVStatusBarViewModel(IUnityContainer container)
        {
            this.container = container;
            eventAggregator = container.Resolve<IEventAggregator>();

            statusVM = new StatusBarViewModel();

            // Handlers run on the publishing thread, and the aggregator keeps a strong reference,
            // so the subscription keeps this view model alive.
            eventAggregator.GetEvent<SVAnimalSelectionChanged>().Subscribe(OnAnimalSelectionChanged, ThreadOption.PublisherThread, true);
            eventAggregator.GetEvent<SVSampleSelectionChanged>().Subscribe(OnSampleSelectionChanged, ThreadOption.PublisherThread, true);
            eventAggregator.GetEvent<SVTestSelectionChanged>().Subscribe(OnTestSelectionChanged, ThreadOption.PublisherThread, true);
        }

        private void OnAnimalSelectionChanged(int count)
        {
            // A count of 3 becomes "3 animals selected"; counts are not checked, so 0 or negatives
            // show as given.
            statusVM.AnimalsSelected = $"{count} animals selected";            
        }

        private void OnSampleSelectionChanged(int count)
        {
            statusVM.SamplesSelected = $"{count} samples selected";
        }

        private void OnTestSelectionChanged(int count)
        {
            statusVM.TestsSelected = $"{count} tests selected";
        }
    }
}
