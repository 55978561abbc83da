using Prism.Commands;
using Prism.Events;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Threading;
using Unity;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridFiltering.AwaitVersion
{
    public partial class DataGridFilteringViewModelServerPaging<T>
    {
        /// <summary>
        /// The constructor's set-up, as in the other version: the event aggregator, the item
        /// collections, the view over FilterItems filtered by T's filter, the page sizes and the
        /// Loaded command.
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
            model.Refresh = async () => { view.Refresh(); await RefreshOnPaging(); };
            PageSizes = new ObservableCollection<int> { 18, 30, 50, 100, 200, 3000 };
            pageSize = PageSizes[0];
            LoadedCommand = new DelegateCommand(LoadedAction);
        }
    }
}
