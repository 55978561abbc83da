/*
 * User control whose XAML binds to its own DGSource dependency property, since the constructor
 * makes the control the data context of its root element. It reports a sort index of 3 through
 * ISortable, and it passes row copying from its grid to Tool.RefactorClipboard.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace VELRATOR.GraphicsModuleProject.Wpf.DataView.CopyPaste
{
    public partial class DataGridView : UserControl, GraphicsModuleProject.Interfaces.ISortable
    {

        public int SortIndex
        {
            get
            {
                return sortIndex;
            }
            set
            {
                sortIndex = value;
            }
        }

        public DataGridView()
        {
            // The default order value of 3 is set before the XAML loads.
            this.SortIndex = 3;
            InitializeComponent();
            // Bindings in the layout resolve against this control, so DGSource feeds the grid.
            LayoutRoot.DataContext = this;
        }

        #region Properties

        /// <summary>
        /// Registered without metadata, so DGSource is null until set.
        /// </summary>
        public static readonly DependencyProperty DGSourceProperty = DependencyProperty.Register("DGSource", typeof(object),
              typeof(DataGridView));

        private int sortIndex;

        public object DGSource
        {
            get { return (object)GetValue(DGSourceProperty); }
            set { SetValue(DGSourceProperty, value); }
        }

        #endregion

        #region Events

        private void MainDataGrid_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
            Tool.RefactorClipboard(MainDataGrid, e);
        }

        #endregion
    }
}
