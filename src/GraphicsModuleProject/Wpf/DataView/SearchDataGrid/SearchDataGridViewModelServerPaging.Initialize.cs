using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using Unity;
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.SearchDataGrid
{
    public partial class SearchDataGridViewModelServerPaging<T>
    {
        /// <summary>
        /// The constructor's set-up: the event aggregator from the container, the context the
        /// searches run in, the item collections, the view over FilterItems filtered by T's
        /// filter, the page sizes (10 by default) and the Loaded command.
        /// </summary>
        private void Initialize(IUnityContainer container, Dispatcher dispatcher, DbContext ctx)
        {
            if (container != null)
            {
                conatainer = container;
                eventAggregator = container.Resolve<IEventAggregator>();
            }
            this.dispatcher = dispatcher;
            this.ctx = ctx;
            FilterItems = new ObservableCollection<T>();
            PageItems = new ObservableCollection<T>();
            collectionViewSource = new CollectionViewSource { Source = FilterItems };
            view = collectionViewSource.View;
            var model = new T();
            view.Filter = model.Filter;
            model.Refresh = RefreshView;
            defaultPageSizeFilter = IsDefaultPageSize;
            PageSizes = new ObservableCollection<int> { 10, 18, 30, 50, 100, 200, 3000 };
            pageSize = PageSizes.First(defaultPageSizeFilter);
            LoadedCommand = new DelegateCommand(LoadedAction);
        }

        /// <summary>
        /// Loads the page at the current offset: the rows whose id matches SearchId when one is
        /// given, else all rows. HandleItemsList then shows the page and asks for the count.
        /// </summary>
        private void RefreshOnPaging()
        {
            try
            {
                WaitStart();
                var model = new T();
                Task<List<T>> page = string.IsNullOrEmpty(SearchId)
                    ? model.QueryForMaster(start, pageSize)
                    : model.SearchForMaster(start, pageSize, SearchId, ctx);
                ItemsList = new NotifyTaskCompletion<List<T>>(page);
                ItemsList.PropertyChanged += HandleItemsList;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
    }
}
