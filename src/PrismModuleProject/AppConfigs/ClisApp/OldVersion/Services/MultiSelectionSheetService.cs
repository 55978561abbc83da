/*
 * Tracks which sample sheets are selected in a multi-selection view and announces the count to the
 * rest of the application. A view binds AnimalSelectionChanged and passes its selected items as
 * the command parameter. The handler copies them into a new list, stores that list in
 * SelectedAnimals (raising a change notification through SetProperty), and then publishes the
 * number of selected items on the event aggregator. The event aggregator is resolved from the
 * container once, when the service is constructed.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using Prism.Events;
using Prism.Mvvm;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Unity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
    {
    public class MultiSelectionSheetService : BindableBase, IMultiSelectionSheetService
        {
        #region Fields

        IUnityContainer container = null;
        IEventAggregator eventAggregator = null;
        private List<SampleSheet> selectedAnimals;

        #endregion

        #region Properties

        public List<SampleSheet> SelectedAnimals
            {
            get { return selectedAnimals; }
            set { SetProperty( ref selectedAnimals, value ); }
            }

        #endregion

        #region Constructors

        public MultiSelectionSheetService(IUnityContainer conatainer)
            {
            container = conatainer;
            eventAggregator = container.Resolve<IEventAggregator>();
            // Starts with an empty list rather than null, so readers can use Count before any
            // selection happens.
            SelectedAnimals = new List<SampleSheet>();
            }

        #endregion

        #region Commands

        private MyDelegateCommand SelectionChangedCommandA = null;
        public MyDelegateCommand AnimalSelectionChanged
            {
            get
                {
                // The command is created on first access and reused after that. Its can-execute
                // check always returns true.
                if (SelectionChangedCommandA == null)
                    SelectionChangedCommandA = new MyDelegateCommand( OnAnimalSelectionChanged,
                        (object obj) => { return true; } );
                return SelectionChangedCommandA;
                }
            }

        private void OnAnimalSelectionChanged(object parameter)
            {
            // The parameter must be an IList whose items are all SampleSheet instances, since
            // every item is cast directly.
            IList items = parameter as IList;
            List<SampleSheet> sheets = new List<SampleSheet>();
            foreach (object item in items)
                {
                sheets.Add( (SampleSheet)item );
                }


            // Assigning a new list instance each time means SetProperty always sees a different
            // reference and raises the change, even when the same rows are selected again.
            SelectedAnimals = sheets.ToList();
            // Subscribers get only the count. For example, selecting three rows publishes 3, and
            // clearing the selection publishes 0.
            eventAggregator.GetEvent<AVAnimalSelectionChanged>().Publish(SelectedAnimals.Count);
            }


        #endregion

        }
    }
