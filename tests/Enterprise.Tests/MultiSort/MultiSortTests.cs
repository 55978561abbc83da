/*
 * Checks multi-column sorting. MultipleSortableBindingListView sorts itself in place from a sort
 * string set through a WinForms BindingSource. FrmSort builds that string from the levels entered
 * in its grid. The second test reaches FrmSort's private grid field and click handlers by name
 * through reflection, so renaming them breaks it.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IZPackage;
using MultiSortTest;
using Xunit;

namespace Enterprise.Tests.MultiSort
{
    public class MultiSortTests
    {
        public class Row
        {
            public string Name { get; set; }
            /// <summary>
            /// FrmSort shows and reports this display name in SortColumnsNazwy, while SortColumnsDb
            /// keeps the property name Number.
            /// </summary>
            [DisplayName("Numer")]
            public int Number { get; set; }
            public string Tag { get; set; }
        }

        [Fact]
        public void BindingSourceSortsTheListOnTwoColumnsKeepingTiesInOrder()
        {
            var list = new MultipleSortableBindingListView<Row>();
            foreach (var (name, number, tag) in new[] { ("bruno", 111, "a"), ("alan", 123, "b"), ("bruno", 222, "c"), ("alan", 123, "d"), ("alan", 999, "e") })
                list.Add(new Row { Name = name, Number = number, Tag = tag });

            // The sort text in the form FrmSort writes it, as Form1 hands it on.
            new BindingSource { DataSource = list }.Sort = "Name asc ,Number desc ";

            // Worked example: Name ascending puts the alans first. Number descending orders them
            // 999 (e), then the tied 123s, b and d, in the order they were added. Then come bruno
            // 222 (c) and 111 (a).
            Assert.Equal("ebdca", string.Concat(list.Select(r => r.Tag)));
        }

        [Fact]
        public void FrmSortWritesItsLevelsInTheirOrderByPropertyName()
        {
            using (var frm = new FrmSort(VELRATOR.Tool.GetPropertiesByReflection(new Row())))
            {
                frm.Show();
                var dgv = (DataGridView)typeof(FrmSort).GetField("dgvSort", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
                void Click(string handler) => typeof(FrmSort).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { null, null });

                // Adds the level at row 1; row 0 already exists, as the "Name asc" in the result
                // shows.
                Click("btnDodajPoziom_Click");
                dgv.Rows[1].Cells["ColumnKolumna"].Value = "Numer";
                var order = (DataGridViewComboBoxCell)dgv.Rows[1].Cells["ColumnKolejnosc"];
                // Items[1] is the descending choice, as "Number desc" in the result shows.
                order.Value = order.Items[1];
                // Selecting the new row makes it the row that the move-up handler acts on.
                dgv.CurrentCell = dgv[0, 1];
                Click("btnPrzesunWgore_Click");
                Click("btnPrzesunWgore_Click"); // already first: stays
                Click("btnOk_Click");

                Assert.Equal("Number desc ,Name asc ", frm.SortColumnsDb);
                Assert.Equal("Numer,Name", frm.SortColumnsNazwy);
                Assert.Equal(0, dgv.CurrentCell.RowIndex);
            }
        }
    }
}
