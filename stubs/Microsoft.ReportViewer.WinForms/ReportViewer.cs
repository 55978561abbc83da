// Stand-in for Microsoft.ReportViewer.WinForms (not served here): only the members this project calls.
// Written for this project from what its callers need; not the library's own source.
// No report renderer is rebuilt: RefreshReport shows the parameters and the rows of the first
// data source in a grid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// A WinForms control that shows a <see cref="LocalReport"/>: a header with the report's name
    /// and parameters, and a read-only grid of the rows of its first data source. Nothing is shown
    /// until <see cref="RefreshReport"/> is called.
    /// </summary>
    public class ReportViewer : UserControl
    {
        private readonly Label header;
        private readonly DataGridView grid;
        private PageSettings pageSettings;

        public ReportViewer()
        {
            LocalReport = new LocalReport();

            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoGenerateColumns = true,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells,
                BackgroundColor = System.Drawing.SystemColors.Window,
                RowHeadersVisible = false
            };
            header = new Label
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                Padding = new Padding(4),
                Text = string.Empty
            };

            // Fill first, then Top, so the header docks above the grid.
            Controls.Add(grid);
            Controls.Add(header);
        }

        /// <summary>The report this viewer shows.</summary>
        public LocalReport LocalReport { get; }

        /// <summary>
        /// Shows the report as it is now: its name and parameters in the header, and the rows of
        /// its first data source in the grid (nothing when it has no data source). A DataTable or
        /// BindingSource stays bound, so rows filled into it later appear.
        /// </summary>
        public void RefreshReport()
        {
            header.Text = DescribeReport();

            ReportDataSource first = LocalReport.DataSources.FirstOrDefault();
            grid.DataSource = null;
            grid.DataMember = string.Empty;
            if (first?.Value != null)
            {
                grid.DataSource = ToBindable(first.Value);
                grid.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            }
        }

        /// <summary>
        /// Sets the page layout (size, margins, orientation) for printing and exporting the report.
        /// This viewer does neither, so the settings are only kept.
        /// </summary>
        public void SetPageSettings(PageSettings pageSettings)
        {
            this.pageSettings = pageSettings ?? throw new ArgumentNullException(nameof(pageSettings));
        }

        private string DescribeReport()
        {
            var lines = new List<string>();
            string name = LocalReport.ReportEmbeddedResource;
            if (!string.IsNullOrEmpty(name))
                lines.Add(name);
            foreach (var parameter in LocalReport.Parameters)
                lines.Add(parameter.Name + ": " + parameter.Value);
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// What a DataGridView can bind to: a DataTable, BindingSource, IList or IListSource as it
        /// is, any other IEnumerable copied into a list of its element type, anything else as a
        /// single row.
        /// </summary>
        private static object ToBindable(object value)
        {
            if (value is IList || value is IListSource)
                return value;
            if (value is IEnumerable items)
            {
                Type elementType = value.GetType().GetInterfaces()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    .Select(i => i.GetGenericArguments()[0])
                    .FirstOrDefault() ?? typeof(object);
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                foreach (object item in items)
                    list.Add(item);
                return list;
            }
            // A single object: one row of its properties.
            var single = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(value.GetType()));
            single.Add(value);
            return single;
        }
    }
}
