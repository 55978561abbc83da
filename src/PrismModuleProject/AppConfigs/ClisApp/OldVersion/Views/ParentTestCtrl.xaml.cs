/*
 * Code-behind for a user control that holds the test grid and exposes that grid. It expands and
 * collapses row details from a row-header toggle button and keeps that button and the details
 * visibility in step. It passes the grid's selected rows to the view model. The grid uses cell
 * selection while Ctrl is held and full-row selection otherwise, and a mouse press while the
 * context menu is open also forces full-row selection. The menu's Opened and Closed events track
 * that state in a flag.
 */
using ModelDataAccess;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// Interaction logic for ParentTestCtrl.xaml
    /// </summary>
    public partial class ParentTestCtrl : UserControl
    {
        /// <summary>
        /// True from the context menu's Opened event until its Closed event; only the preview mouse
        /// handler reads it.
        /// </summary>
        bool menuOn = false;
        public ParentTestCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gives code outside the control access to the grid named in XAML, for example to set its
        /// ItemsSource.
        /// </summary>
        public DataGrid TestGrid
        {
            get
            { return TestDataGrid; }
        }

        #region RowEventHandlers
        /// <summary>
        /// If no DataGridRow is found above the clicked element, the walk ends at null and nothing
        /// changes. Expanding also selects the row, while collapsing leaves the selection as it is.
        /// </summary>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // This function expands or collapses DataGridRow
            DependencyObject dep = (DependencyObject)e.OriginalSource;

            // iteratively traverse the visual tree upwards to find the closest DataGridRow
            while ((dep != null) && !(dep is DataGridRow))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep is DataGridRow)
            {
                if ((dep as DataGridRow).DetailsVisibility == Visibility.Collapsed)
                {
                    // Row is collapsed. Perform Expand and select the cell.
                    (dep as DataGridRow).IsSelected = true;
                    (dep as DataGridRow).DetailsVisibility = Visibility.Visible;
                }
                else
                {                    
                    // Row is expanded, collapse it.
                    (dep as DataGridRow).DetailsVisibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Depth-first search that tests each child before descending into it, so the first match
        /// in child order wins. The parent itself is never tested, and null is returned when no
        /// descendant has the name.
        /// </summary>
        public static FrameworkElement GetTemplateChildByName(DependencyObject parent, string name)
        {
            // For getting a specific child element in main data grid in Parent and Child 
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is FrameworkElement && ((FrameworkElement)child).Name == name)
                {
                    return child as FrameworkElement;
                }
                FrameworkElement childOfChild = GetTemplateChildByName(child, name);
                if (childOfChild != null)
                    return childOfChild;
            }
            return null;
        }

        private void DataGrid_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
            // This function fitures out which row has expanded and shows its content as well.
            DataGridRow er = e.Row;
            // Rows whose template has no element with this name are left unchanged.
            FrameworkElement obj = GetTemplateChildByName(er, "RowHeaderToggleButton");
            if (obj != null)
            {
                // The toggle's state decides: true shows the details, while false or null hides
                // them. The second block then writes the visibility back into IsChecked, so a null
                // state becomes false.
                if (((obj as ToggleButton).IsChecked) == true)
                {
                    er.DetailsVisibility = Visibility.Visible;
                }
                else
                {
                    er.DetailsVisibility = Visibility.Collapsed;
                }
                if (er.DetailsVisibility == Visibility.Visible)
                {
                    (obj as ToggleButton).IsChecked = true;
                }
                else
                {
                    (obj as ToggleButton).IsChecked = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Hands the grid's selected rows to the view model's multi-selection, which the export
        /// command writes out.
        /// </summary>
        private void TestDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as MainViewModelBase)?.MultiSelectionService.TestSelectionChanged.Execute(TestDataGrid.SelectedItems);
        }

        /// <summary>
        /// Runs for each row copied to the clipboard, so the helper can edit the row's content
        /// before it is placed there.
        /// </summary>
        private void TestDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            // Removes unwanted columns
            Tool.RefactorClipboard(TestDataGrid, e);
        }

        private void MainDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Reads the live keyboard state, not the key in the event, so holding either Ctrl key
            // switches to cell selection and Ctrl+click picks single cells.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                TestDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }

        private void MainDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Full-row selection comes back only when both Ctrl keys are up.
            if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
            {
                TestDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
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

        /// <summary>
        /// Preview runs before the grid handles the press, so a click while the menu is open brings
        /// back full-row selection even if Ctrl is still held.
        /// </summary>
        private void MainDataGrid_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (menuOn)
            {
                TestDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }
    }
}
