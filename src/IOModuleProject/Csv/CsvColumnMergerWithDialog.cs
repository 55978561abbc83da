using System.Windows;
using VELRATOR.IOModuleProject.Csv.Import;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.IOModuleProject.Csv
{
	  /// <summary>
	  /// Same pipeline as CsvColumnMerger, but the paths come from the open and save dialogs; the
	  /// columns and delimiters are set on import and export first, as for CsvColumnMerger.
	  /// </summary>
	  public class CsvColumnMergerWithDialog
    {
        public ImportCsv import;
        public ExportCsv export;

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
