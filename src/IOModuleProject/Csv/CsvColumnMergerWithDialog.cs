using System.Windows;
using VELRATOR.IOModuleProject.Csv.Import;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.IOModuleProject.Csv
{
	  /// <summary>
	  /// Same pipeline as CsvColumnMerger, but the output path comes from a save dialog, so nothing
	  /// needs setting first.
	  /// </summary>
	  public class CsvColumnMergerWithDialog
    {
        private ImportCsv import;
        private ExportCsv export;

        public CsvColumnMergerWithDialog()
        {
            import = new MergingColumnImporterWithDialog();
            export = new DialogExporter();
        }

        public void Run()
        {
            import.Import();
            // DialogExporter throws if Data is still null here.
            export.Data = import.Data;
            export.Export();
        }	
    }
}
