/*
 * Wraps the WPF Microsoft.Win32.SaveFileDialog. ConfigureDialog copies FileName, DefaultExt and
 * Filter from Config, so it must run before RunDialog. RunDialog shows the dialog modally and
 * updates Path only when the user confirms a target file.
 */
using VELRATOR.IOModuleProject.Interfaces;

namespace VELRATOR.IOModuleProject
{
    public class Win32SaveDialog : Dialog
    {
        private Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();

        public Win32SaveDialog(FileType type) : base(type)
        {
        }

        public override void ConfigureDialog()
        {
            dialog.FileName = Config.FileName;
            dialog.DefaultExt = Config.Extension;
            // Filter must follow the "label|pattern" form, or the dialog throws here.
            dialog.Filter = Config.Filter;
        }

        public override void RunDialog()
        {
            // Display SaveFileDialog by calling ShowDialog method
            bool? result = dialog.ShowDialog();

            // Keep the selected file name
            if (result == true)
            {
                // On cancel ShowDialog returns false and Path keeps whatever value it had.
                Path = dialog.FileName;
            }
        }
    }


}
