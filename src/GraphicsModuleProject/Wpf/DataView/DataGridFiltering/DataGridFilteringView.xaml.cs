/*
 * Builds a paged, filtered grid of any T: Init creates the server-paging view model, adds one
 * template column per column resource of T for the current GraphicStyle, and leaves the first load
 * to the control's Loaded event, which runs the view model's LoadedCommand.
 */
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using Unity;
using VELRATOR.GraphicsModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridFiltering.AwaitVersion;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.DataGridFiltering
{
    /// <summary>
    /// A paged, filtered grid of T: its columns come from T's column resources for GraphicStyle
    /// (set it before Init), its rows load when the view is loaded.
    /// </summary>
    public partial class DataGridFilteringView : UserControl, ISortable
    {
        public DataGridFilteringView()
        {
            InitializeComponent();
        }

        public async Task Init<T>(IUnityContainer container, string title = "Title", bool testData = false, Dispatcher dispatcher = null)
            where T : ITestEntity<T>, IViewResource, IFilter, IDictionaries, IRefreshModel<T>, IDbQueryForMaster<T>, new()
        {
            var vm = new DataGridFilteringViewModelServerPaging<T>(container, dispatcher);
            vm.Title = title;
            vm.TestDataSwitch = testData;
            // A throwaway T is used only to read its column resources; the GraphicStyle indexer
            // picks which set of header, cell and style templates becomes columns.
            foreach (var cr in new T().ColumnResources[GraphicStyle])
            {
                MainDataGrid.Columns.Add(new DataGridTemplateColumn { HeaderTemplate = cr.HeaderTemplate, CellTemplate = cr.CellTemplate, CellStyle = cr.CellStyle });
            }
            Loaded += (sender, arg) => vm.LoadedCommand.Execute();
            // The view model becomes DataContext only after every column is in place.
            DataContext = vm;
        }

        public int SortIndex { get; set; }

        public GraphicStyle GraphicStyle { get; set; }
    }
}
