/*
 * Lets the user build an ordered list of sort levels, one grid row each with a column choice and
 * an order choice, and turns them into text when OK is pressed. The constructor adds the first
 * row, and dgvSort_RowsAdded fills each new row's combo lists from _sortColumns. OK builds
 * SortColumnsDb and SortColumnsNazwy and then hides the form, so a caller reads those public
 * fields afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IZPackage;

namespace MultiSortTest
{
    public partial class FrmSort : Form
    {
        private readonly AssocTable _sortColumns;

        public string SortColumnsDb = "";
        public string SortColumnsNazwy = "";

        public FrmSort(AssocTable sortColumns)
        {
            InitializeComponent();

            _sortColumns = sortColumns;

            DodajPoziom();
        }
        
        /// <summary>
        /// Adding a row raises RowsAdded, which fills the row's combo items and default values.
        /// </summary>
        private void DodajPoziom()
        {
            dgvSort.Rows.Add();
        }

        /// <summary>
        /// The grid is read top to bottom, so row order is sort priority. A combo item's position
        /// is used as the index into _sortColumns. Two rows whose keys are a and b, with order
        /// indexes 0 and 1, give "a asc ,b desc ".
        /// </summary>
        private void MakeDbSortString()
        {
            SortColumnsDb = "";
            SortColumnsNazwy = "";

            var sep = "";

            for (int i = 0; i < dgvSort.Rows.Count; i++)
            {
                SortColumnsDb += sep;
                SortColumnsNazwy += sep;
                var cbColumn = (DataGridViewComboBoxCell)dgvSort.Rows[i].Cells["ColumnKolumna"];
                var column = _sortColumns.Key(cbColumn.Items.IndexOf(cbColumn.Value)).ToString();
                var cbOrder = (DataGridViewComboBoxCell)dgvSort.Rows[i].Cells["ColumnKolejnosc"];
                // Even indexes append asc and odd indexes append desc.
                switch (cbOrder.Items.IndexOf(cbOrder.Value))
                {
                    case 0:
                        SortColumnsDb += column + " asc ";
                        break;
                    case 1:
                        SortColumnsDb += column + " desc ";
                        break;
                    case 2:
                        SortColumnsDb += column + " asc ";
                        break;
                    case 3:
                        SortColumnsDb += column + " desc ";
                        break;
                }
                SortColumnsNazwy += cbColumn.Value;

                sep = ",";
            }
        }

        private void dgvSort_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            var cb = (DataGridViewComboBoxCell)dgvSort.Rows[e.RowIndex].Cells["ColumnKolejnosc"];
            // A row that already has items is left as it is.
            if (cb.Items.Count > 0)
                return;
            cb.Items.Add("Od A do Z, puste na końcu");
            cb.Items.Add("Od Z do A, puste na końcu");
            cb.Items.Add("Od A do Z, puste na początku");
            cb.Items.Add("Od Z do A, puste na początku");
            cb.Value = "Od A do Z, puste na końcu";

            var cbKolumna = (DataGridViewComboBoxCell)dgvSort.Rows[e.RowIndex].Cells["ColumnKolumna"];
            var firstItem = true;
            // The combo lists _sortColumns in order and selects the first entry, so in
            // MakeDbSortString an item's position matches its key index.
            for (int i = 0; i < _sortColumns.Count; i++)
            {
                var s = _sortColumns[i].ToString();
                cbKolumna.Items.Add(s);
                if (firstItem)
                    cbKolumna.Value = s;
                firstItem = false;
            }
        }

        private void btnDodajPoziom_Click(object sender, EventArgs e)
        {
            DodajPoziom();
        }

        private void btnUsunPoziom_Click(object sender, EventArgs e)
        {
            // At least one row always stays.
            if (dgvSort.CurrentRow != null && dgvSort.Rows.Count > 1)
                dgvSort.Rows.Remove(dgvSort.CurrentRow);
        }

        private void btnPrzesunWgore_Click(object sender, EventArgs e)
        {
            Functions.MoveRow(dgvSort, true, true);
        }

        private void btnPrzesunWdol_Click(object sender, EventArgs e)
        {
            Functions.MoveRow(dgvSort, false, true);
        }

        private void dgvSort_KeyDown(object sender, KeyEventArgs e)
        {
            // Key values 0x26 and 0x28 are Up and Down. Shift+Up moves the row up and Shift+Down
            // moves it down.
            if (e.Shift && (e.KeyValue == 0x26 || e.KeyValue == 0x28))
            {
                Functions.MoveRow(dgvSort, e.KeyValue == 0x26, false);
            }
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            MakeDbSortString();
            // Hiding keeps the form and its rows, so the same dialog can be shown again.
            Hide();
        }

        private void btnAnuluj_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void dgvSort_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks have row index -1 and are skipped.
            if (e.RowIndex < 0)
                return;

            // Both columns are combo columns, so the editing control is a ComboBox. Dropping it
            // down opens the list with a single click.
            dgvSort.BeginEdit(true);
            var comboBox = (ComboBox)dgvSort.EditingControl;
            comboBox.DroppedDown = true;
        }
    }
}
