/*
 * Code-behind for the sample sheet grid. It works like the test grid control, with the same
 * handlers for row details, the header toggle, clipboard copying, Ctrl-driven selection mode and
 * the context-menu flag, but it has no handler for selection changes. Row details open from a
 * header toggle button and stay in step with it. Selection switches between cells and full rows
 * depending on the Ctrl keys and whether the context menu is open.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using Prism.Events;
using Unity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// Interaction logic for SampleSheetView.xaml
    /// </summary>
    public partial class SampleSheetView : UserControl
    {
        /// <summary>
        /// Set by the context menu's Opened handler and cleared by its Closed handler; read on
        /// every preview mouse press.
        /// </summary>
        bool menuOn = false;

        public SampleSheetView()
        {
            InitializeComponent();
        }

        #region RowEventHandlers
        /// <summary>
        /// The upward walk stops at the first DataGridRow above the clicked element, or at null
        /// outside any row, which leaves everything unchanged. Expanding selects the row first.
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
        /// Recursive depth-first search: each child is tested by Name before its own subtree, so
        /// the first match in tree order is returned. The starting element is not tested, and null
        /// means no descendant matched.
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
            // A row without an element of this name in its template keeps its current visibility.
            FrameworkElement obj = GetTemplateChildByName(er, "RowHeaderToggleButton");
            if (obj != null)
            {
                // The toggle wins: IsChecked true gives Visible, while false or null gives
                // Collapsed. The resulting visibility is then copied back, so IsChecked ends as a
                // definite true or false.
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
        /// Called once per copied row; the shared helper rewrites that row's clipboard content for
        /// this grid.
        /// </summary>
        private void DataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            // Removes unwanted columns
            Tool.RefactorClipboard(SampleSheetDataGrid, e);
        }

        private void MainDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Checks the current keyboard state, so either Ctrl key held at any key press switches
            // the grid to cell selection.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                SampleSheetDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }

        /// <summary>
        /// Any key release with both Ctrl keys up restores full-row selection.
        /// </summary>
        private void MainDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
            {
                SampleSheetDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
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
        /// While the context menu is open, any mouse press reaches this handler before the grid
        /// does and brings back full-row selection, even if Ctrl is down.
        /// </summary>
        private void MainDataGrid_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (menuOn)
            {
                SampleSheetDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }
    }
}
