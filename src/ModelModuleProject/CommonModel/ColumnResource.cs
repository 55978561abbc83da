using System.Windows;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    /// <summary>
    /// Templates of one data grid column: its header (filter) template, its cell template and an
    /// optional cell style; the grid views copy them into a DataGridTemplateColumn.
    /// </summary>
    public class ColumnResource
    {
        public DataTemplate HeaderTemplate { get; set; }
        public DataTemplate CellTemplate { get; set; }
        public Style CellStyle { get; set; }
    }
}
