/*
 * Runs a read-then-write CSV pipeline: a MergingColumnImporter reads the data, and an Exporter
 * writes it to its Path. export.Path must be set before Run, or WriteToPath throws.
 */
using System.Windows;
using VELRATOR.IOModuleProject.Csv.Import;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.IOModuleProject.Csv
{
	  public class CsvColumnMerger
    {
        public ImportCsv import;
        public ExportCsv export;

        public CsvColumnMerger()
        {
            import = new MergingColumnImporter();
            export = new Exporter();
        }

        public void Run()
        {
            import.Import();
            // Passes the same list reference, so the quoting done while writing also changes the
            // importer's rows.
            export.Data = import.Data;
            export.Export();
        }	
    }
}
