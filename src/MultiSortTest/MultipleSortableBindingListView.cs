/*
 * A WinForms form shows six sample rows in a row-numbered grid through a BindingSource over a
 * multiple-sort list. The constructor builds the controls, fills the plain list, copies it into
 * the sortable list and only then binds it. The MultiSort button reads Sample's properties by
 * reflection, lets the user pick columns in FrmSort and applies the returned string as the
 * BindingSource sort.
 */
using IZPackage;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MultiSortTest
{
    public partial class Form1 : Form
    {

        private List<Sample> sampleList = new List<Sample>();
        private IZPackage.MultipleSortableBindingListView<Sample> list = new IZPackage.MultipleSortableBindingListView<Sample>();

        // Constructor

        public Form1()
        {
            this.InitializeComponent();
            this.FillData();
            this.FillMultiList();
            this.BindToUI();
        }

        // Creating dummy data
        private void FillData()
        {
            this.sampleList.AddRange(new[]
                                    {   new Sample { Name = "bruno", Number = 222, Date = new DateTime(2012, 1, 12) },
                                        new Sample { Name = "bruno", Number = 111, Date = new DateTime(2012, 1, 12)},
                                        new Sample { Name = "bruno", Number = 111},
                                        new Sample { Name = "alan", Number = 999, Date = new DateTime(2012, 1, 11)},
                                        new Sample { Name = "alan", Number=123, Date = new DateTime(2012, 1, 11)},
                                        new Sample { Name = "alan", Number=123},
                                    });
        }

        // MultipleSortableListView
        private void FillMultiList()
        {
            foreach (Sample sample in this.sampleList)
            {
                this.list.Add(sample);
            }
        }

        // Binding to UI
        private void BindToUI()
        {
            // This replaces the design-time typeof(Sample) source; the grid's three columns remain
            // because AutoGenerateColumns is false and they bind by DataPropertyName.
            this.bindingSource1.DataSource = list;
            this.dataGridViewWithRowNumbers1.DataSource = this.bindingSource1;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            
            AssocTable props = VELRATOR.Tool.GetPropertiesByReflection(new Sample());

            FrmSort frmSort = new FrmSort(props);
            frmSort.ShowDialog();

            String aux = frmSort.SortColumnsDb;
            // FrmSort's OK and Cancel both only hide it, so ShowDialog never returns OK. Only OK
            // fills SortColumnsDb; left empty, the dialog was cancelled and the sort stays.
            if (aux == "")
            {
                return;
            }

            // BindingSource takes column names, each optionally followed by ASC or DESC, separated
            // by commas; sorting on several columns needs a list that implements IBindingListView.
            this.bindingSource1.Sort = aux;

        }
    }

    internal class Sample
    {
        public string Name { get; set; }
        public int Number { get; set; }
        public DateTime Date { get; set; }
    }

    public partial class Form1 : System.Windows.Forms.Form
    {
        private System.Windows.Forms.BindingSource bindingSource1;
        private IZPackage.Gui.DataGridViewWithRowNumbers dataGridViewWithRowNumbers1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateDataGridViewTextBoxColumn;

        /// <summary>
        /// BeginInit and SuspendLayout bracket the settings so the grid and binding source apply
        /// them together at EndInit and ResumeLayout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataGridViewWithRowNumbers1 = new IZPackage.Gui.DataGridViewWithRowNumbers();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.numberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewWithRowNumbers1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();

            // 
            // dataGridViewWithRowNumbers1
            // 
            this.dataGridViewWithRowNumbers1.AutoGenerateColumns = false;
            this.dataGridViewWithRowNumbers1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewWithRowNumbers1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameDataGridViewTextBoxColumn,
            this.numberDataGridViewTextBoxColumn,
            this.dateDataGridViewTextBoxColumn});
            this.dataGridViewWithRowNumbers1.CopyCellToClipboardAfterClick = false;
            this.dataGridViewWithRowNumbers1.DataSource = this.bindingSource1;
            this.dataGridViewWithRowNumbers1.Location = new System.Drawing.Point(51, 42);
            this.dataGridViewWithRowNumbers1.MaxSortColumns = 0;
            this.dataGridViewWithRowNumbers1.Name = "dataGridViewWithRowNumbers1";
            this.dataGridViewWithRowNumbers1.RowCounterShow = true;
            this.dataGridViewWithRowNumbers1.RowCounterStartFrom = 1;
            this.dataGridViewWithRowNumbers1.Size = new System.Drawing.Size(1457, 609);
            this.dataGridViewWithRowNumbers1.TabIndex = 0;

            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";

            // 
            // numberDataGridViewTextBoxColumn
            // 
            this.numberDataGridViewTextBoxColumn.DataPropertyName = "Number";
            this.numberDataGridViewTextBoxColumn.HeaderText = "Number";
            this.numberDataGridViewTextBoxColumn.Name = "numberDataGridViewTextBoxColumn";

            // 
            // dateDataGridViewTextBoxColumn
            // 
            this.dateDataGridViewTextBoxColumn.DataPropertyName = "Date";
            this.dateDataGridViewTextBoxColumn.HeaderText = "Date";
            this.dateDataGridViewTextBoxColumn.Name = "dateDataGridViewTextBoxColumn";

            // 
            // bindingSource1
            // 
            this.bindingSource1.DataSource = typeof(MultiSortTest.Sample);

            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(51, 13);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "MultiSort";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);

            // 
            // Form1
            // 

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1656, 699);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.dataGridViewWithRowNumbers1);
            this.Name = "Form1";
            this.Text = "Form1";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewWithRowNumbers1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// bindingSource1 is created with this container, so disposing the container disposes the
        /// source too.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Components are released only on explicit disposal, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
