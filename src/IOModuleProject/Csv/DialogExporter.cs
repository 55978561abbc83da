using System;
using System.IO;
using System.Windows;
using two;
using VELRATOR.IOModuleProject.Csv.Import;
using VELRATOR.IOModuleProject.Csv.Dictionaries;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.SampleStructureModel;

namespace VELRATOR.IOModuleProject.Csv
{
	public class DialogExporter : ExportCsv
    {
        public override void Export()
        {
            // Path is taken from the dialog. If it is null, or Data is null, nothing is written
            // and it throws.
            dialog.RunDialog();

            if (dialog.Path == null || Data == null) throw new Exception("Path or Data is null");
            Path = dialog.Path;
            WriteToPath();
        }
    }
}
