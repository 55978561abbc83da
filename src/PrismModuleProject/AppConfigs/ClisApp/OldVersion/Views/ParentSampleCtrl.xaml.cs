/*
 * Code-behind for the WPF control that shows the sample DataGrid, which the host view reaches
 * through SampleGrid. It follows the test control: header toggle buttons open and close row
 * details, and the details-changed handler makes visibility follow the button. Ctrl switches
 * between cell and full-row selection, and menuOn lets a mouse press made while a context menu is
 * open restore full-row selection. Each selection change is also passed to the view model's
 * multi-selection service, which the export in SampleViewModel reads.
 */
using ModelDataAccess;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    /// <summary>
    /// Interaction logic for ParentSampleCtrl.xaml
    /// </summary>
    public partial class ParentSampleCtrl : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Set by ContextMenu_Opened, cleared by ContextMenu_Closed and read by
        /// MainDataGrid_PreviewMouseDown.
        /// </summary>
        private bool menuOn = false;

        public ParentSampleCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exposes the XAML grid so SamplesItemView can bind it to the view model's SamplesView.
        /// </summary>
        public System.Windows.Controls.DataGrid SampleGrid
        {
            get { return SampleDataGrid; }
        }



        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Climbs the visual parents of the click source to its DataGridRow; dep ends as null
            // when the source sits in no row, and then nothing happens.
            DependencyObject dep = (DependencyObject)e.OriginalSource;
            while ((dep != null) && !(dep is DataGridRow))
            {
                dep = System.Windows.Media.VisualTreeHelper.GetParent(dep);
            }
            if (dep is System.Windows.Controls.DataGridRow)
            {
                // A collapsed row is selected and expanded; an expanded row is only collapsed.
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
        /// Recursive pre-order search over VisualTreeHelper children that returns the first
        /// FrameworkElement whose Name equals name, or null.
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
                // A null IsChecked is not true, so the details collapse; a visibility change from
                // any other source is forced back to the button's state.
                if (true == (fe as System.Windows.Controls.Primitives.ToggleButton).IsChecked)
                {
                    currentRow.DetailsVisibility = Visibility.Visible;
                }
                else
                {
                    currentRow.DetailsVisibility = Visibility.Collapsed;
                }

                // After the step above this only repeats the button's state, turning a null
                // IsChecked into false.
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

        /// <summary>
        /// Hands the grid's selected rows to the view model's multi-selection, which the export
        /// command writes out.
        /// </summary>
        private void SampleDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (DataContext as MainViewModelBase)?.MultiSelectionService.SampleSelectionChanged.Execute(SampleDataGrid.SelectedItems);
        }

        private void SampleDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            // Row copying is handed to Tool.RefactorClipboard together with this grid.
            Tool.RefactorClipboard(this.SampleDataGrid, e);
        }

        private void MainDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Checks the live state of both Ctrl keys rather than e.Key, so pressing another key
            // while Ctrl is held also selects by cell.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                SampleDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }
        private void MainDataGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // Both Ctrl keys must be up before rows are selected whole again.
            if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
            {
                SampleDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }

        }
        #region handle SampleDataGrid.SelectionUnit getting lost after content menu open and close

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
            // The preview event arrives before the grid acts on the press, so the click already
            // selects full rows.
            if (menuOn)
            {
                SampleDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }

        #endregion
    }
}
