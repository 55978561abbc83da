/*
 * Wraps Windows Forms file dialogs around an IFileIO. Load shows an open dialog and reads the
 * chosen file. Save and Append both go through UseSaveDialog, which shows a save dialog and passes
 * the chosen path and the text to a write or append delegate. If the user cancels any dialog,
 * nothing is read or written.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
    public class DialogIO : IDialogIO
    {
        public List<string> Load(IFileIO file)
        {
            // Stays null when the dialog is cancelled, so callers get null rather than an empty
            // list.
            List<string> list = null;

            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    list = file.Read(fileDialog.FileName);
                }
            }

            return list;
        }

        public void Save(IFileIO file, string text)
        {
            UseSaveDialog(file, text, (fname, txt) => file.Write(fname, txt));
        }

        public void Append(IFileIO file, string text)
        {
            UseSaveDialog(file, text, (fname, txt) => file.Append(fname, txt));
        }

        /// <summary>
        /// The delegate decides whether the file is overwritten or extended, so one dialog setup
        /// serves both Save and Append.
        /// </summary>
        private static void UseSaveDialog(IFileIO file, string text, System.Action<string, string> action)
        {
            using (SaveFileDialog fileDialog = new SaveFileDialog())
            {
                // Each pair in the filter is display text then pattern; FilterIndex is 1-based, so
                // 1 preselects the txt entry.
                fileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                fileDialog.FilterIndex = 1;
                // Makes the dialog put the process's current directory back after it closes.
                fileDialog.RestoreDirectory = true;

                if (fileDialog.ShowDialog() == DialogResult.OK)
                {

                    action(fileDialog.FileName, text);
                }
            }
        }
    }
}
