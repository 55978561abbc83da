/*
 * Hosts a WinForms ReportViewer that renders an embedded RDLC report for one record id. The
 * constructor stores the id and hooks the viewer's Load event. On the first Load,
 * ReportViewer_Load builds the dataset and data source and creates the table adapter. It then sets
 * four report parameters read from the ReportField table, and finally fills the data for the id
 * and refreshes the viewer. Any exception during that setup is shown in a message box instead of
 * being thrown.
 */
using Microsoft.Reporting.WinForms;
using VELRATOR.GraphicsModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using Prism.Events;
using System;
using System.Windows.Controls;
using System.Windows.Forms;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using System.Collections.Generic;
using System.Linq;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.GraphicsModuleProject.Wpf.ReportViewer.Clis
{
    /// <summary>
    /// Interaction logic for ReportView.xaml
    /// </summary>
    public partial class ReportView : System.Windows.Controls.UserControl, ISortable
    {
        private int _sortIndex;
        /// <summary>
        /// This is the record id given to the constructor; it is passed to the table adapter as a
        /// string when the report data is filled.
        /// </summary>
        private int item;

        private ReportDataSource reportDataSource1;
        private SIDataSet dataset;
        private SIDataSetTableAdapters.ReportDataTableAdapter tableAdapter;

        /// <summary>
        /// This flag makes setup run only once even if the viewer raises Load again, so the data
        /// source is not added twice.
        /// </summary>
        private bool _isReportViewerLoaded;

        public ReportView(int item)
        {
            InitializeComponent();
            SortIndex = 30; //nr zakładki

            this.item = item;
            reportViewer.Load += ReportViewer_Load;
            DataContext = new ReportViewModel();
        }

        public int SortIndex { get => _sortIndex; set => _sortIndex = value; }

        private void ReportViewer_Load(object sender, EventArgs e)
        {
            try
            {
                if (!_isReportViewerLoaded)
                {
                    reportDataSource1 = new Microsoft.Reporting.WinForms.ReportDataSource();
                    dataset = new SIDataSet();
                    dataset.BeginInit();
                    // The name "DataSet1" must match the dataset name declared in the embedded
                    // report definition, or the report finds no data.
                    reportDataSource1.Name = "DataSet1";
                    reportDataSource1.Value = dataset.ReportData;
                    this.reportViewer.LocalReport.DataSources.Add(reportDataSource1);
                    reportViewer.LocalReport.ReportEmbeddedResource = "VELRATOR.ModelModuleProject.SpeciesIdentification.Report2.rdlc";
                   
                    // EndInit closes the BeginInit block opened above, once the data source is
                    // attached and the report resource is set.
                    dataset.EndInit();

                    tableAdapter = new VELRATOR.ModelModuleProject.SpeciesIdentification.SIDataSetTableAdapters.ReportDataTableAdapter();
                    // ClearBeforeFill makes each Fill replace the ReportData rows instead of
                    // adding to them, so refreshing for a new id shows only that id's rows.
                    tableAdapter.ClearBeforeFill = true;

                    // With constraints off, rows loaded by Fill are not checked against the
                    // dataset's keys and constraints, so data that breaks them does not throw.
                    dataset.EnforceConstraints = false;
                    // Parameters are set before RefreshReport, so the first render already has
                    // them.
                    SetReportParameters();
                    RefreshReport(item);
                    _isReportViewerLoaded = true;
                }
            }
            catch (Exception exc)
            {
                // The full exception text, with its stack trace, is shown to the user.
                MessageBox.Show(exc.ToString());
            }
        }

        private void SetMargins()
        {
            reportViewer.SetPageSettings(
                new System.Drawing.Printing.PageSettings
                {
                    Margins = new System.Drawing.Printing.Margins
                    {
                        Top = 20,
                        Bottom = 20,
                        Left = 20,
                        Right = 20
                    },
                    Landscape = true

                });
        }

        private void SetClisReport(ReportDataSource reportDataSource1)
        {
            var myDataset = new DataSet1();
            myDataset.BeginInit();


            reportDataSource1.Name = "DataSet1";
            reportDataSource1.Value = myDataset.Animals;
            this.reportViewer.LocalReport.DataSources.Add(reportDataSource1);
            reportViewer.LocalReport.ReportEmbeddedResource = "VELRATOR.ModelModuleProject.ClisModel.Report1.rdlc";
            myDataset.EndInit();

            var myDataTableTableAdapter = new DataSet1TableAdapters.AnimalsTableAdapter()
            {
                ClearBeforeFill = true
            };


            myDataTableTableAdapter.Fill(myDataset.Animals);
        }

        private void SetSIReport(ReportDataSource reportDataSource1, int nr)
        {
            // For example, an id of 42 is passed as "42" to the adapter's query, and the result
            // fills dataset.ReportData.
            tableAdapter.Fill(dataset.ReportData, nr.ToString());
        }

        /// <summary>
        /// This depends on ReportViewer_Load having created tableAdapter and dataset. It reloads
        /// the data for Id and then redraws the viewer.
        /// </summary>
        public void RefreshReport(int Id)
        { 
            SetSIReport(reportDataSource1, Id);
            reportViewer.RefreshReport();
        }

        private void SetReportParameters()
        {
            var fieldList = new List<ReportField>();

            // All ReportField rows are read into memory, and the context is disposed before any
            // lookup runs.
            using (var ctx = new SICtx())
            {
                fieldList = ctx.ReportField.ToList(); 
            }

            // Each parameter takes its name from the field's Name, so these four names must match
            // parameters declared in the report.
            var header = fieldList.FirstOrDefault(o => o.Name == "NAGŁÓWEK");
            var reportParameter1 = new ReportParameter(header.Name, header.Text);

            var address = fieldList.FirstOrDefault(o => o.Name == "ADRES");
            var reportParameter2 = new ReportParameter(address.Name, address.Text);

            var form = fieldList.FirstOrDefault(o => o.Name == "FORMULARZ");
            var reportParameter3 = new ReportParameter(form.Name, form.Text);

            var norm = fieldList.FirstOrDefault(o => o.Name == "NORMA");
            var reportParameter4 = new ReportParameter(norm.Name, norm.Text);


            // All four parameters are passed in one SetParameters call.
            reportViewer.LocalReport.SetParameters(new ReportParameter[] { reportParameter1, reportParameter2, reportParameter3, reportParameter4 });
        }
    }
}
