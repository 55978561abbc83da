/*
 * Code-behind for the parent-level animal grid control, whose behaviour matches the child control
 * apart from one addition. Whenever the grid selection changes, the selected rows are forwarded to
 * the MultiSelectionService of the DataContext, if that DataContext is a MainViewModelBase. The
 * row header toggle opens or closes row details. The details-changed handler aligns the toggle and
 * the row, and Ctrl switches the grid between cell and full-row selection. Copies go through
 * Tool.RefactorClipboard.
 */
using ModelDataAccess;
using VELRATOR.ModelModuleProject.ClisModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// Interaction logic for ParentAnimalCtrl.xaml
    /// </summary>
    public partial class ParentAnimalCtrl : UserControl
    {
        /// <summary>
        /// True only between the context menu's Opened and Closed events; it lets a mouse press
        /// during that time reset the grid to full-row selection.
        /// </summary>
        private bool menuOn = false;

        public ParentAnimalCtrl()
        {
            InitializeComponent();
        }

        public DataGrid AnimalGrid
        {
            get { return AnimalDataGrid; }
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Starts from the element actually clicked and walks up the visual parents. If no
            // DataGridRow lies above it, the walk ends with null and the click is ignored.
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
                // Expanding selects the row first, which also raises the selection-forwarding
                // handler below. Collapsing leaves the selection untouched.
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
        /// Recursive depth-first lookup that returns the first FrameworkElement with the given Name
        /// below parent, testing each child before its descendants. It returns null if none
        /// matches.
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
            // Finds the header toggle inside the row's visual tree; if the template has none, the
            // row is left unchanged.
            var detailsElement = GetTemplateChildByName(row, "RowHeaderToggleButton");
            if(detailsElement!=null)
            {
                // The toggle is the source of truth: a checked toggle shows the details and an
                // unchecked or null toggle collapses them. The toggle is then written back from
                // the result, so a null ends as false.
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

        /// <summary>
        /// Hands the grid's selected rows to the view model's multi-selection, which the export
        /// command writes out.
        /// </summary>
        private void AnimalDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as MainViewModelBase)?.MultiSelectionService.AnimalSelectionChanged.Execute(AnimalDataGrid.SelectedItems);
        }

        private void AnimalDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            Tool.RefactorClipboard(AnimalDataGrid, e);
        }

        private void MainDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Checks the live keyboard state, so pressing any key while either Ctrl is down
            // selects by cell.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                AnimalDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }

        private void MainDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Both Ctrl keys must be up, so releasing a key while either Ctrl is still down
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
                // A mouse press while the menu is open returns the grid to whole-row selection
                // regardless of Ctrl.
                AnimalDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }
    }
}
