/*
 * Writes Data to a path picked in the CSV save dialog inherited from ExportCsv. A null dialog path
 * or null Data throws before any file is created.
 */
using System;
using System.IO;
using System.Windows;
using VELRATOR.IOModuleProject.Csv.Import;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.IOModuleProject.Csv
{
	public class DialogExporter : ExportCsv
    {
        public override void Export()
        {
            dialog.ConfigureDialog();
            dialog.RunDialog();

            if (dialog.Path == null || Data == null) throw new Exception("Path or Data is null");
            // The chosen path is kept in Path, so it stays readable after the export.
            Path = dialog.Path;
            WriteToPath();
        }
    }
}
