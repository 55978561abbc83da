using System.Windows.Forms;

namespace IZPackage
{
    public static class Functions
    {
        /// <summary>
        /// Moves the current row of an unbound grid one place up or down; the first row does not
        /// move up, nor the last down. With moveCurrentCell the current cell goes with the row
        /// (buttons); without it the cell stays at the old place, for the grid's own Shift+arrow
        /// handling that follows to move it onto the row.
        /// </summary>
        public static void MoveRow(DataGridView dgv, bool up, bool moveCurrentCell)
        {
            DataGridViewRow row = dgv.CurrentRow;
            if (row == null)
                return;
            int index = row.Index;
            int target = up ? index - 1 : index + 1;
            if (target < 0 || target >= dgv.Rows.Count)
                return;
            int column = dgv.CurrentCell.ColumnIndex;
            dgv.Rows.Remove(row);
            dgv.Rows.Insert(target, row);
            dgv.CurrentCell = dgv[column, moveCurrentCell ? target : index];
        }
    }
}
