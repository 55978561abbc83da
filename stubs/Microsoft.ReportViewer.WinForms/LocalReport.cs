// Stand-in for Microsoft.ReportViewer.WinForms (not served here): only the members this project calls.
// Written for this project from what its callers need; not the library's own source.
// No report renderer is rebuilt: a LocalReport only holds the report's name, data and parameters.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// A report processed on this machine: which definition it uses, its data sources and the
    /// values of its parameters. <see cref="ReportViewer"/> shows it.
    /// </summary>
    public sealed class LocalReport
    {
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        internal LocalReport()
        {
        }

        /// <summary>
        /// The manifest name of the embedded report definition (.rdlc), for example
        /// "VELRATOR.ModelModuleProject.SpeciesIdentification.Report2.rdlc".
        /// </summary>
        public string ReportEmbeddedResource { get; set; }

        /// <summary>The data the report shows; the viewer shows the first one.</summary>
        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        /// <summary>
        /// Sets report parameters. A parameter whose name is already set gets the new value; the
        /// others keep theirs.
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));
            foreach (var parameter in parameters)
            {
                if (parameter == null)
                    throw new ArgumentNullException(nameof(parameters), "A report parameter is null.");
                if (string.IsNullOrEmpty(parameter.Name))
                    throw new ArgumentException("A report parameter has no name.", nameof(parameters));
                int index = this.parameters.FindIndex(p => string.Equals(p.Name, parameter.Name, StringComparison.OrdinalIgnoreCase));
                if (index >= 0)
                    this.parameters[index] = parameter;
                else
                    this.parameters.Add(parameter);
            }
        }

        internal IReadOnlyList<ReportParameter> Parameters => parameters;
    }

    /// <summary>The data sources of a <see cref="LocalReport"/>.</summary>
    public sealed class ReportDataSourceCollection : Collection<ReportDataSource>
    {
        internal ReportDataSourceCollection()
        {
        }

        protected override void InsertItem(int index, ReportDataSource item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, ReportDataSource item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            base.SetItem(index, item);
        }
    }

    /// <summary>
    /// One set of report data: <see cref="Name"/> is the dataset name the report definition uses,
    /// <see cref="Value"/> the rows (a DataTable, a BindingSource or any IEnumerable).
    /// </summary>
    public sealed class ReportDataSource
    {
        public ReportDataSource()
        {
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    /// <summary>A named report parameter and its value.</summary>
    public sealed class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        internal string Name { get; }

        internal string Value { get; }
    }
}
