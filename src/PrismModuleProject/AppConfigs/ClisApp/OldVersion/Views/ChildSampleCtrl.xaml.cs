namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// ChildSampleCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class ChildSampleCtrl : UserControl
    {
        /// <summary>
        /// True while the context menu is open. It lets the next mouse press restore full-row
        /// selection.
        /// </summary>
        private bool menuOn = false;

        public ChildSampleCtrl()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Main Sample DataGrid
        /// </summary>
        public DataGrid SampleGrid
        {
            get
            {
                return SampleDataGrid;
            }
        }
        private void SampleDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var binding = BindingOperations.GetBinding(
                this.SampleGrid,
                DataGrid.SelectedItemProperty);
        }

        /// <summary>
        /// 对应了Child控件的ToggleButton（绑定了RowHeaderToggleButton样式）
        /// 说明是Grid基本结构中的“RowHeader”部分（罗列了详细信息面板Toggle样式）.
        /// 
        /// 此处的ToggleButton_Click()方法只控制详细信息面板的Toggle样式，而我们的详细信息面板的数据
        /// 最终由DataGrid_RowDetailsVisibilityChanged()方法控制，并使用GetTemplateChildByName()方法
        /// 查找对应ToggleButton，保持两者同步，避免详细信息面板的Toggle样式与详细信息面板数据出现形状
        /// 不同步的情况。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {

            // Walk up from the clicked element to its row. A click outside any row ends with null
            // and changes nothing.
            DependencyObject obj = (DependencyObject)e.OriginalSource;

            while (!(obj is DataGridRow) && obj != null) obj = VisualTreeHelper.GetParent(obj);

            if (obj is DataGridRow)
            {
                // Expanding also selects the row; collapsing leaves the selection as it is.
                if ((obj as DataGridRow).DetailsVisibility == Visibility.Collapsed)
                {
                    (obj as DataGridRow).IsSelected = true;
                    (obj as DataGridRow).DetailsVisibility = Visibility.Visible;
                }
                else
                {
                    (obj as DataGridRow).DetailsVisibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 递归查找子元素.
        /// 使用<see cref="VisualTreeHelper"/>静态类提供的若干方法.
        /// </summary>
        /// <param name="parent">父级元素.</param>
        /// <param name="name">要查细的子元素的名称.</param>
        /// <returns>找到的子元素, 没找到则返回<c>null</c>.</returns>
        public static FrameworkElement GetTemplateChildByName(DependencyObject parent, string name)
        {
            // Depth-first search that returns the first match in visual order. Name comparison is
            // exact and case-sensitive.
            var count = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child is FrameworkElement && (child as FrameworkElement).Name == name)
                {
                    return child as FrameworkElement;
                }

                var result = GetTemplateChildByName(child, name);
                if (result != null)
                    return result;
            }

            return null;
        }

        /// <summary>
        /// This method is for the event Control.RowDetailsVisibilityChanged,
        /// which binds the Frameworkelement(Path=DetailsElement) and the event is triggered if the DetailsElement
        /// property(System.Windows.FrameworkElement type) has changed.
        /// </summary>
        /// <remarks>
        /// Method provides same function as "ToggleButton_Click()" but it implicitly handle the visibilty of the Element in the DataGridTamplate 
        /// due to event "DataGrid.RowDetailsVisibilityChanged.
        /// </remarks>
        /// <param name="sender">Sender</param>
        /// <param name="e">event e</param>
        private void DataGrid_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
            DataGridRow row = e.Row;

            // Found by name, so renaming the button in the row template makes this null and leaves
            // the handler doing nothing.
            FrameworkElement BtR = GetTemplateChildByName(row, "RowHeaderToggleButton");

            if (BtR != null)
            {
                // The button state decides the details visibility, and the button is then set to
                // match the result, keeping the two in step.
                if ((BtR as ToggleButton).IsChecked == true)
                {
                    row.DetailsVisibility = Visibility.Visible;
                }
                else
                {
                    row.DetailsVisibility = Visibility.Collapsed;
                }

                if (row.DetailsVisibility == Visibility.Visible)
                {
                    (BtR as ToggleButton).IsChecked = true;
                }
                else
                {
                    (BtR as ToggleButton).IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Rewrite Control.SampleDataGrid.CopyingRowClipboardContent event.
        /// </summary>
        /// <param name="sender">Parent element, we call it <c>SampleDataGrid</c> generally</param>
        /// <param name="e">元素.</param>
        /// <remarks>
        /// Purpose: when we click a new cell, the header row should be copied also.
        /// </remarks>
        private void SampleDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            Tool.RefactorClipboard(SampleDataGrid, e);
        }

        /// <summary>
        /// Judge whether the CTRL key of keyboard is pressed or not, change the selectunit of main datagrid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainDataGrid_KeyDown(
            object sender,
            KeyEventArgs e)
        {
            // Holding either Ctrl key switches to cell selection, so Ctrl+click can pick
            // individual cells.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) ||
                Keyboard.IsKeyDown(Key.RightCtrl))
            {
                SampleDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }

        /// <summary>
        /// Judge whether the CTRL key of keyboard is released or not, change the selectunit of main datagrid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Full-row selection returns on a key release only when both Ctrl keys are up.
            if (Keyboard.IsKeyUp(Key.LeftCtrl) &&
                Keyboard.IsKeyUp(Key.RightCtrl))
            {
                SampleDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }

        /// <summary>
        /// 关闭右键菜单，此状态为false
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            menuOn = false;
        }

        /// <summary>
        /// 点击右键菜单，此状态为true
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            menuOn = true;
        }

        private void MainDataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Preview runs before the grid handles the press, so the click after a context menu
            // opens is already handled in full-row mode.
            if (menuOn)
            {
                SampleDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }
    }
}
