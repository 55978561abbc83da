/*
 * A reusable data grid control that exposes DGSource and DGColumns as dependency properties, so a
 * host can bind rows and columns to it. Holding either Ctrl key switches selection to single
 * cells. Releasing both Ctrl keys, or pressing the mouse while the context menu is open, returns
 * it to full rows. Row clipboard content is reshaped by Tool.RefactorClipboard when rows are
 * copied.
 */
using System.Windows;
using System.Windows.Controls;
using VELRATOR.GraphicsModuleProject.Interfaces;
using System.Windows.Input;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.CopyPaste
{
    /// <summary>
    /// Логика взаимодействия для DataGridView2.xaml
    /// </summary>
    public partial class DataGridView2 : UserControl, ISortable
    {
        /// <summary>
        /// A dependency property rather than a plain field, so a host can bind DGSource; typed as
        /// object, it accepts any value the inner XAML binds to.
        /// </summary>
        public static readonly DependencyProperty DGSourceProperty = DependencyProperty.Register(
            "DGSource", typeof(object), typeof(DataGridView2));
        public static readonly DependencyProperty DGColumnsProperty = DependencyProperty.Register(
            "DGColumns", typeof(object), typeof(DataGridView2));
        bool menuOn = false;
        private int sortIndex;

        public DataGridView2()
        {
            this.SortIndex = 3;
            InitializeComponent();
            // Setting DataContext on LayoutRoot rather than on the control itself leaves the
            // control's own DataContext inherited from the host, so the host's bindings to
            // DGSource and DGColumns still resolve in the host's context.
            this.LayoutRoot.DataContext = this;
        }

        public int SortIndex
        {
            get => sortIndex;
            set => sortIndex = value;
        }

        public object DGSource
        {
            get
            {
                object o = this.GetValue(DGSourceProperty);
                return o;
            }

            set
            {
                this.SetValue(DGSourceProperty, value);
            }

        }
        public object DGColumns
        {
            get
            {
                object o = this.GetValue(DGColumnsProperty);
                return o;
            }

            set
            {
                this.SetValue(DGColumnsProperty, value);
            }

        }

        private void MainDataGrid_CopyingRowClipboardContent(object sender, System.Windows.Controls.DataGridRowClipboardEventArgs e)
        {
            Tool.RefactorClipboard(MainDataGrid, e);
        }

        private void MainDataGrid_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Either Ctrl key being down is enough to switch to cell selection.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                MainDataGrid.SelectionUnit = DataGridSelectionUnit.Cell;
            }
        }
        private void MainDataGrid_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Both Ctrl keys must be up; releasing one while the other is held keeps cell
            // selection.
            if (Keyboard.IsKeyUp(Key.LeftCtrl) && Keyboard.IsKeyUp(Key.RightCtrl))
            {
                MainDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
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
        /// menuOn is true from the context menu's Opened event to its Closed event, so any mouse
        /// press in that span resets selection to full rows.
        /// </summary>
        private void MainDataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (menuOn)
            {
                MainDataGrid.SelectionUnit = DataGridSelectionUnit.FullRow;
            }
        }
    }

}
