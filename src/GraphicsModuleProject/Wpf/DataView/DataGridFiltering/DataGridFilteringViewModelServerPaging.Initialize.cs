using Prism.Commands;
using Prism.Events;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Threading;
using Unity;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridFiltering
{
    public partial class DataGridFilteringViewModelServerPaging<T>
    {
        /// <summary>
        /// The constructor's set-up: the event aggregator from the container, the item collections,
        /// the view over FilterItems filtered by T's filter, the page sizes and the Loaded command.
        /// The first page is queried when the view is loaded, not here.
        /// </summary>
        private void Initialize(IUnityContainer container, Dispatcher dispatcher)
        {
            if (container != null)
            {
                conatainer = container;
                eventAggregator = container.Resolve<IEventAggregator>();
            }
            this.dispatcher = dispatcher;
            FilterItems = new ObservableCollection<T>();
            PageItems = new ObservableCollection<T>();
            collectionViewSource = new CollectionViewSource { Source = FilterItems };
            view = collectionViewSource.View;
            var model = new T();
            view.Filter = model.Filter;
            // A change of the filter refreshes the view and reloads the current page.
            model.Refresh = GoBackCommand_CanExecuteChanged;
            PageSizes = new ObservableCollection<int> { 18, 30, 50, 100, 200, 3000 };
            pageSize = PageSizes[0];
            LoadedCommand = new DelegateCommand(LoadedAction);
        }
    }
}
