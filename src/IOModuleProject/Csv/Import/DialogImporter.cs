/*
 * Lets the user pick a CSV file in an open-file dialog, stores the chosen path and reads that
 * file, with no processor attached.
 */
using System;
using System.Security.AccessControl;

namespace VELRATOR.IOModuleProject.Csv.Import
{
    public class DialogImporter : ImportCsv
    {
        private Dialog dialog;

        public DialogImporter()
        {
            dialog = new Win32OpenDialog(FileType.Csv);
        }

        public override void Import()
        {
            dialog.ConfigureDialog();
            dialog.RunDialog();
            // A null Path means no file was chosen, so the import stops with an exception before
            // any read.
            if (dialog.Path == null) throw new Exception("Path is null");
            Path = dialog.Path;
            ReadCsv();
        }

        public override void ConfigureProcesor()
        {
            // MergingColumnImporterWithDialog overrides this with an empty body, so the
            // ColumnMerge it sets in its constructor is not cleared.
            Procesor = null;

        }


    }

}
