/*
 * Code-behind for a WPF control that holds the test DataGrid, which a host view reaches through
 * TestGrid. Each row's header toggle button and the row's details panel are kept in step, and the
 * button's state decides. Holding Ctrl switches the grid to cell selection. While menuOn marks a
 * context menu as open, a mouse press on the grid puts full-row selection back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// Interaction logic for ChildTestCtrl.xaml
    /// </summary>
    public partial class ChildTestCtrl : UserControl
    {
        /// <summary>
        /// True between ContextMenu_Opened and ContextMenu_Closed; only
        /// MainDataGrid_PreviewMouseDown reads it.
        /// </summary>
        private bool menuOn = false;
        public ChildTestCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets the hosting view reach the grid named in XAML, for example to set its ItemsSource.
        /// </summary>
        public System.Windows.Controls.DataGrid TestGrid
        {
            get { return TestDataGrid; }
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Walks up from the clicked element until it finds a DataGridRow; GetParent yields
            // null past the root, so a click outside any row changes nothing.
            DependencyObject dep = (DependencyObject)e.OriginalSource;
            while ((dep != null) && !(dep is DataGridRow))
            {
                dep = System.Windows.Media.VisualTreeHelper.GetParent(dep);
            }
            if (dep is System.Windows.Controls.DataGridRow)
            {
                // Showing details also selects the row; hiding them leaves the selection as it
                // was.
                if ((dep as System.Windows.Controls.DataGridRow).DetailsVisibility == Visibility.Collapsed)
                {
                    (dep as System.Windows.Controls.DataGridRow).IsSelected = true;
                    (dep as System.Windows.Controls.DataGridRow).DetailsVisibility = Visibility.Visible;
                }
                else
                {
                    (dep as System.Windows.Controls.DataGridRow).DetailsVisibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree that tests each child's Name before searching its
        /// subtree, so the first match in that order wins; returns null when nothing under parent
        /// matches.
        /// </summary>
        public static FrameworkElement GetTemplateChildByName(DependencyObject parent,
                                                              string name)
        {
            int count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
                if (child is FrameworkElement && ((FrameworkElement)child).Name == name)
                {
                    return child as FrameworkElement;
                }
                FrameworkElement fe = GetTemplateChildByName(child, name);
                if (fe != null) return fe; else continue;
            }
            return null;
        }

        private void DataGrid_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
            DataGridRow currentRow = e.Row;

            FrameworkElement fe = GetTemplateChildByName(currentRow, "RowHeaderToggleButton");

            if (null != fe)
            {
                // IsChecked is a nullable bool, so an unset state counts as unchecked and
                // collapses the details; whatever else changed the visibility, the button's state
                // wins.
                if (true == (fe as System.Windows.Controls.Primitives.ToggleButton).IsChecked)
                {
                    currentRow.DetailsVisibility = Visibility.Visible;
                }
                else
                {
                    currentRow.DetailsVisibility = Visibility.Collapsed;
                }

                // Visibility already matches the button here, so this writes back the same state,
                // except that an unset IsChecked becomes false.
                if (currentRow.DetailsVisibility == Visibility.Visible)
                {
                    (fe as System.Windows.Controls.Primitives.ToggleButton).IsChecked = true;
                }
                else
                {
                    (fe as System.Windows.Controls.Primitives.ToggleButton).IsChecked = false;
                }

            }
        }

        private void TestDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            Tool.RefactorClipboard(this.TestDataGrid, e);
        }

        private void MainDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.IsKeyDown reads the live key state, so if either Ctrl key is held when any
            // key goes down, the grid switches to cell selection.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                TestDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }
        private void MainDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Full-row selection returns only once both Ctrl keys are up.
            if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
            {
                TestDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }

        }
        #region handle TestDataGrid.SelectionUnit getting lost after content menu open and close

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            menuOn = false;
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            menuOn = true;
        }

        /// <summary>
        /// The preview event tunnels before the grid handles the press, so full-row selection is in
        /// place before the click selects anything.
        /// </summary>
        private void MainDataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (menuOn)
            {
                TestDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }

        #endregion
    }
}
