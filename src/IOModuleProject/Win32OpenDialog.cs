/*
 * Wraps the WPF Microsoft.Win32.OpenFileDialog. ConfigureDialog copies FileName, DefaultExt and
 * Filter from Config, so it must run before RunDialog. RunDialog shows the dialog modally and sets
 * Path only when the user confirms a file.
 */
using VELRATOR.IOModuleProject.Interfaces;

namespace VELRATOR.IOModuleProject
{
    public class Win32OpenDialog : Dialog
    {
        private Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();

        public Win32OpenDialog(FileType type) : base(type)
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
            // Display OpenFileDialog by calling ShowDialog method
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
