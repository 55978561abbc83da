/*
 * Code-behind for a user control that shows animals in a DataGrid with expandable row details. A
 * toggle button in each row header opens or closes that row's details. The details-changed handler
 * keeps the button's checked state and the row's visibility in step, finding the button by a
 * recursive visual-tree search. Holding Ctrl switches the grid to cell selection. Releasing both
 * Ctrl keys, or pressing the mouse while the context menu is open, switches it back to full rows.
 * Copied rows are passed to Tool.RefactorClipboard.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// Interaction logic for ChildAnimalCtrl.xaml
    /// </summary>
    public partial class ChildAnimalCtrl : UserControl
    {
        /// <summary>
        /// Set by the context menu's Opened event and cleared by its Closed event; it is read on
        /// mouse press to restore full-row selection.
        /// </summary>
        private bool menuOn = false;

        public ChildAnimalCtrl()
        {
            InitializeComponent();
        }

        public DataGrid AnimalGrid
        {
            get { return AnimalDataGrid; }
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // The click can come from an element nested inside the button. The loop climbs parents
            // until it finds a DataGridRow or runs out of tree, in which case dObject ends as null
            // and nothing changes.
            DependencyObject dObject = (DependencyObject)e.OriginalSource;
            while (!(dObject is DataGridRow))
            {
                if (dObject == null)
                {
                    break;
                }
                dObject = VisualTreeHelper.GetParent(dObject);
            }
            if (dObject is DataGridRow)
            {
                // Opening the details also selects the row, while closing them leaves the
                // selection as it is.
                if ((dObject as DataGridRow).DetailsVisibility == Visibility.Collapsed)
                {
                    (dObject as DataGridRow).IsSelected = true;
                    (dObject as DataGridRow).DetailsVisibility = Visibility.Visible;
                }
                else
                {
                    (dObject as DataGridRow).DetailsVisibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Depth-first search in which each child's Name is tested before its own children are
        /// searched, so the first match in that order wins. It returns null when nothing under
        /// parent has the name.
        /// </summary>
        public static FrameworkElement GetTemplateChildByName(DependencyObject parent, string name)
        {
            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < count; i++)
            {
                var dObject = VisualTreeHelper.GetChild(parent, i);
                if ((dObject as FrameworkElement) is FrameworkElement && (dObject as FrameworkElement).Name == name)
                {
                    return dObject as FrameworkElement;
                }
                FrameworkElement dObjectTarget = GetTemplateChildByName(dObject, name);
                if (dObjectTarget != null)
                    return dObjectTarget;
            }
            return null;
        }

        private void DataGrid_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
            var row = e.Row;
            // Rows whose template has no element with this name are left unchanged.
            var detailsElement = GetTemplateChildByName(row, "RowHeaderToggleButton");
            if(detailsElement!=null)
            {
                // The button's state decides the visibility, and a null IsChecked counts as
                // unchecked, so the details collapse. The button is then set to match the
                // visibility, which turns a null into false.
                if ((detailsElement as ToggleButton).IsChecked == true)
                {
                    row.DetailsVisibility = Visibility.Visible;
                }
                else
                {
                    row.DetailsVisibility = Visibility.Collapsed;
                }
                if(row.DetailsVisibility == Visibility.Visible)
                {
                    (detailsElement as ToggleButton).IsChecked = true;
                }
                else
                {
                    (detailsElement as ToggleButton).IsChecked = false;

                }
            }
        }

        private void AnimalDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            Tool.RefactorClipboard(AnimalDataGrid, e);
        }

        private void MainDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl is read from the current keyboard state rather than from e.Key, so any key
            // press made while Ctrl is held also switches the selection unit.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                AnimalDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }

        private void MainDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // True only when both Ctrl keys are up, so a key release with one Ctrl still held
            // keeps cell selection.
            if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
            {
                AnimalDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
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
                // Pressing the mouse while the menu is open drops cell selection, even if Ctrl is
                // still held.
                AnimalDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }
    }
}
