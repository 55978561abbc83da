using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IZPackage.Gui
{
    /// <summary>
    /// A DataGridView that numbers its rows in the row headers, can copy a clicked cell to the
    /// clipboard and can sort its BindingSource on several columns from the headers.
    /// </summary>
    public class DataGridViewWithRowNumbers : DataGridView
    {
        public bool RowCounterShow { get; set; } = true;
        public int RowCounterStartFrom { get; set; } = 1;
        public bool CopyCellToClipboardAfterClick { get; set; }

        /// <summary>
        /// A Ctrl+click on a header adds its column to the sort of the bound BindingSource, keeping
        /// at most this many columns; 0 leaves header clicks to the grid's one-column sorting.
        /// </summary>
        public int MaxSortColumns { get; set; }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            base.OnRowPostPaint(e);
            if (!RowCounterShow || !RowHeadersVisible)
                return;
            Rectangle header = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, RowHeadersWidth, e.RowBounds.Height);
            TextRenderer.DrawText(e.Graphics, (e.RowIndex + RowCounterStartFrom).ToString(), Font, header, ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
        }

        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);
            if (CopyCellToClipboardAfterClick && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                string text = this[e.ColumnIndex, e.RowIndex].FormattedValue?.ToString();
                if (!string.IsNullOrEmpty(text))
                    Clipboard.SetText(text);
            }
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            if (MaxSortColumns > 0 && (ModifierKeys & Keys.Control) != 0 && DataSource is BindingSource source)
            {
                string column = Columns[e.ColumnIndex].DataPropertyName;
                var sorts = (source.Sort ?? "").Split(',').Select(s => s.Trim())
                    .Where(s => s.Length > 0 && s.Split(' ')[0] != column).Take(MaxSortColumns - 1).ToList();
                sorts.Add(column + " ASC");
                source.Sort = string.Join(", ", sorts);
                return;
            }
            base.OnColumnHeaderMouseClick(e);
        }
    }
}
