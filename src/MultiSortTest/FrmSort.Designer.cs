using System.Drawing;
using System.Windows.Forms;

namespace MultiSortTest
{
    partial class FrmSort
    {
        private System.ComponentModel.IContainer components = null;

        private Panel panel1;
        private Button btnUsunPoziom;
        private Button btnDodajPoziom;
        private Button btnPrzesunWdol;
        private Button btnPrzesunWgore;
        private DataGridView dgvSort;
        private Button button4;
        private ComboBox comboBox1;
        private Label label1;
        private Panel panel2;
        private Button btnAnuluj;
        private Button btnOk;
        private DataGridViewComboBoxColumn ColumnKolumna;
        private DataGridViewComboBoxColumn ColumnKolejnosc;
        private Button btnZastosuj;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panel1 = new Panel();
            button4 = new Button();
            comboBox1 = new ComboBox();
            label1 = new Label();
            btnPrzesunWdol = new Button();
            btnPrzesunWgore = new Button();
            btnUsunPoziom = new Button();
            btnDodajPoziom = new Button();
            dgvSort = new DataGridView();
            ColumnKolumna = new DataGridViewComboBoxColumn();
            ColumnKolejnosc = new DataGridViewComboBoxColumn();
            panel2 = new Panel();
            btnZastosuj = new Button();
            btnAnuluj = new Button();
            btnOk = new Button();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvSort).BeginInit();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(button4);
            panel1.Controls.Add(comboBox1);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(btnPrzesunWdol);
            panel1.Controls.Add(btnPrzesunWgore);
            panel1.Controls.Add(btnUsunPoziom);
            panel1.Controls.Add(btnDodajPoziom);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(592, 29);
            panel1.TabIndex = 1;
            // 
            // button4
            // 
            button4.Location = new Point(505, 3);
            button4.Name = "button4";
            button4.Size = new Size(75, 23);
            button4.TabIndex = 7;
            button4.Text = "Zapisz";
            button4.UseVisualStyleBackColor = true;
            button4.Visible = false;
            // 
            // comboBox1
            // 
            comboBox1.FormattingEnabled = true;
            comboBox1.Location = new Point(333, 5);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new Size(166, 21);
            comboBox1.TabIndex = 6;
            comboBox1.Visible = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(294, 8);
            label1.Name = "label1";
            label1.Size = new Size(33, 13);
            label1.TabIndex = 271;
            label1.Text = "Profil:";
            label1.Visible = false;
            // 
            // btnPrzesunWdol
            // 
            btnPrzesunWdol.Location = new Point(250, 3);
            btnPrzesunWdol.Name = "btnPrzesunWdol";
            btnPrzesunWdol.Size = new Size(19, 23);
            btnPrzesunWdol.TabIndex = 5;
            btnPrzesunWdol.UseVisualStyleBackColor = true;
            btnPrzesunWdol.Click += new System.EventHandler(btnPrzesunWdol_Click);
            // 
            // btnPrzesunWgore
            // 
            btnPrzesunWgore.Location = new Point(225, 3);
            btnPrzesunWgore.Name = "btnPrzesunWgore";
            btnPrzesunWgore.Size = new Size(19, 23);
            btnPrzesunWgore.TabIndex = 4;
            btnPrzesunWgore.UseVisualStyleBackColor = true;
            btnPrzesunWgore.Click += new System.EventHandler(btnPrzesunWgore_Click);
            // 
            // btnUsunPoziom
            // 
            btnUsunPoziom.Location = new Point(114, 3);
            btnUsunPoziom.Name = "btnUsunPoziom";
            btnUsunPoziom.Size = new Size(105, 23);
            btnUsunPoziom.TabIndex = 3;
            btnUsunPoziom.Text = "Usuń poziom";
            btnUsunPoziom.UseVisualStyleBackColor = true;
            btnUsunPoziom.Click += new System.EventHandler(btnUsunPoziom_Click);
            // 
            // btnDodajPoziom
            // 
            btnDodajPoziom.Location = new Point(3, 3);
            btnDodajPoziom.Name = "btnDodajPoziom";
            btnDodajPoziom.Size = new Size(105, 23);
            btnDodajPoziom.TabIndex = 2;
            btnDodajPoziom.Text = "Dodaj poziom";
            btnDodajPoziom.UseVisualStyleBackColor = true;
            btnDodajPoziom.Click += new System.EventHandler(btnDodajPoziom_Click);
            // 
            // dgvSort
            // 
            dgvSort.AllowUserToAddRows = false;
            dgvSort.AllowUserToDeleteRows = false;
            dgvSort.AllowUserToResizeRows = false;
            dgvSort.BackgroundColor = SystemColors.Window;
            dgvSort.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvSort.Columns.AddRange(new DataGridViewColumn[] { ColumnKolumna, ColumnKolejnosc });
            dgvSort.Dock = DockStyle.Fill;
            dgvSort.Location = new Point(0, 29);
            dgvSort.MultiSelect = false;
            dgvSort.Name = "dgvSort";
            dgvSort.RowHeadersVisible = false;
            dgvSort.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvSort.Size = new Size(592, 252);
            dgvSort.TabIndex = 10;
            dgvSort.CellClick += new DataGridViewCellEventHandler(dgvSort_CellClick);
            dgvSort.RowsAdded += new DataGridViewRowsAddedEventHandler(dgvSort_RowsAdded);
            dgvSort.KeyDown += new KeyEventHandler(dgvSort_KeyDown);
            // 
            // ColumnKolumna
            // 
            ColumnKolumna.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnKolumna.HeaderText = "Kolumna";
            ColumnKolumna.Name = "ColumnKolumna";
            ColumnKolumna.Resizable = DataGridViewTriState.True;
            // 
            // ColumnKolejnosc
            // 
            ColumnKolejnosc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnKolejnosc.HeaderText = "Kolejność";
            ColumnKolejnosc.Name = "ColumnKolejnosc";
            ColumnKolejnosc.Resizable = DataGridViewTriState.True;
            // 
            // panel2
            // 
            panel2.Controls.Add(btnZastosuj);
            panel2.Controls.Add(btnAnuluj);
            panel2.Controls.Add(btnOk);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new Point(0, 281);
            panel2.Name = "panel2";
            panel2.Size = new Size(592, 35);
            panel2.TabIndex = 50;
            // 
            // btnZastosuj
            // 
            btnZastosuj.Location = new Point(204, 3);
            btnZastosuj.Name = "btnZastosuj";
            btnZastosuj.Size = new Size(75, 23);
            btnZastosuj.TabIndex = 53;
            btnZastosuj.Text = "Zastosuj";
            btnZastosuj.UseVisualStyleBackColor = true;
            btnZastosuj.Visible = false;
            // 
            // btnAnuluj
            // 
            btnAnuluj.Location = new Point(100, 3);
            btnAnuluj.Name = "btnAnuluj";
            btnAnuluj.Size = new Size(75, 23);
            btnAnuluj.TabIndex = 52;
            btnAnuluj.Text = "Anuluj";
            btnAnuluj.UseVisualStyleBackColor = true;
            btnAnuluj.Click += new System.EventHandler(btnAnuluj_Click);
            // 
            // btnOk
            // 
            btnOk.Location = new Point(3, 3);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 51;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new System.EventHandler(btnOk_Click);
            // 
            // FrmSort
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(592, 316);
            Controls.Add(dgvSort);
            Controls.Add(panel2);
            Controls.Add(panel1);
            MinimizeBox = false;
            Name = "FrmSort";
            Text = "Kolejność sortowania";
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgvSort).EndInit();
            panel2.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
