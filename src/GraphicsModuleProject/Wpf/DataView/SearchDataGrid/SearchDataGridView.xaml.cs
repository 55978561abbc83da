/*
 * Hosts a search-result data grid whose columns and view model are built at run time. Init creates
 * a server-paging view model for the entity type, adds one template column per column resource
 * chosen by GraphicStyle, and runs the view model's loaded command when the control loads. The key
 * handlers switch the grid to cell selection while Ctrl is held and back to full-row selection
 * once both Ctrl keys are up. The menuOn flag is set by the context menu's open and close events,
 * so a mouse press while the menu is open also restores full-row selection.
 */
using Unity;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.Data.Entity;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using VELRATOR.GraphicsModuleProject.Interfaces;
using System.Windows.Threading;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.SearchDataGrid
{
  /// <summary>
  /// SearchDataGridView.xaml 的交互逻辑
  /// </summary>
  public partial class SearchDataGridView : UserControl, ISortable
  {
    public SearchDataGridView()
    {
      this.SortIndex = 3;
      InitializeComponent();
    }

    /// <summary>
    /// GraphicStyle must be set before this call, because it picks which column set to build.
    /// Columns are appended to any already in the grid, so each call adds another set.
    /// </summary>
    public async Task Init<T>(IUnityContainer container, DbContext ctx, string title = "Title", bool testData = false, Dispatcher dispatcher = null) where T : ITestEntity<T>, IViewResource, IFilter, IDictionaries, IRefreshModel<T>, IDbQueryForMaster<T>, IDbSearch<T>, new()
    {
      // 创建视图模型
      var vmctx = new SearchDataGridViewModelServerPaging<T>(container, ctx, dispatcher);
      vmctx.Title = title;
      // A throwaway instance is needed only to read its ColumnResources.
      var dummy = default(T) == null ? new T() : default(T);
      var ColumnResources = dummy.ColumnResources[this.GraphicStyle];
      foreach (var cr in ColumnResources)
      {
        DataGridTemplateColumn col = new DataGridTemplateColumn();
        col.HeaderTemplate = cr.HeaderTemplate;
        col.CellTemplate = cr.CellTemplate;
        col.CellStyle = cr.CellStyle == null ? null : cr.CellStyle;
        this.MainDataGrid.Columns.Add(col);
      }
      vmctx.TestDataSwitch = testData;
      // The loaded command runs on each Loaded event, not at once, so data loading waits until the
      // control is in the visual tree.
      this.Loaded += (sender, arg) =>
      {
        vmctx.LoadedCommand.Execute();
      };
      this.DataContext = vmctx;
    }

    /// <summary>
    /// Passes no container, an empty title and test data off.
    /// </summary>
    public async Task Init2<T>(Dispatcher dispatcher, DbContext ctx) where T : ITestEntity<T>, IViewResource, IFilter, IDictionaries, IRefreshModel<T>, IDbQueryForMaster<T>, IDbSearch<T>, new()
    {
      await this.Init<T>(null, ctx, "", false, dispatcher);
    }

    private void MainDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
    {
      Tool.RefactorClipboard(this.MainDataGrid, e);
    }

    /// <summary>
    /// True between the context menu's Opened and Closed events.
    /// </summary>
    bool menuOn = false;
    // 选择之前一定要可选CELL。
    private void MainDataGrid_KeyDown(object sender, KeyEventArgs e)
    {
      // Either Ctrl key being held is enough to turn on cell selection.
      if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
      {
        this.MainDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
      }
    }

    private void MainDataGrid_KeyUp(object sender, KeyEventArgs e)
    {
      // Both Ctrl keys must be up, so a key release returns to row selection only when
      // neither Ctrl key is held.
      if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
      {
        this.MainDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
      }
    }

    private void ContextMenu_Closed(object sender, RoutedEventArgs e)
    {
      menuOn = false;
    }

    private void ContextMenu_Opened(object sender, RoutedEventArgs e)
    {
      menuOn = true;
    }

    private void MainDataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      if (menuOn)
      {
        this.MainDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
      }
    }

    public int SortIndex { get; set; }

    public GraphicStyle GraphicStyle { get; set; }
  }
}
