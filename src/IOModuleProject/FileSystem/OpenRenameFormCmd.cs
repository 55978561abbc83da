/*
 * Writes a text form listing the chosen files' names to tempRenameForm.txt in the first file's
 * folder, then opens it for editing. RenameFilesCmd later reads the form from that same path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Input;

namespace VELRATOR.IOModuleProject.FileSystem
{
    public class OpenRenameFormCmd : ICommand
    {
        #region ICommand Implementation
        public bool CanExecute(object parameter)
        {
            return true;
        }
        #endregion

        #region ICommand Members

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            //creation of temp file
            //user adds new name
            //close the file

            FileInfo[] filesToRename = (FileInfo[])parameter;
            // An empty array throws here, because the folder is taken from element zero.
            string path = filesToRename[0].DirectoryName;
            string tempFilePath = path + @"\tempRenameForm.txt";
            string text = BuildText(filesToRename);            
            // StreamWriter overwrites any earlier form at this path.
            StreamWriter sw = new StreamWriter(tempFilePath);
            sw.WriteLine(text);
            sw.Close();

            Process.Start(tempFilePath);
            Thread.Sleep(1000);
        }

        private string BuildText(FileInfo[] list)
        {
            StringBuilder sb = new StringBuilder();
            // Header lines contain "//", which RenameFilesCmd uses to skip them.
            sb.AppendLine("//po znaku równości wpisz nową nazwę jeśli chcesz zamienić starą nazwę po lewej");
            sb.AppendLine("//zamknij pliki, uruchom komendę rename");

            foreach (FileInfo error in list)
            {
                // Each file adds a line such as "a.txt =" and a newline; the user types the new
                // name after the equals sign.
                sb.AppendFormat("{1} ={0}", Environment.NewLine, error.Name);
            }

            return sb.ToString();
        }

        #endregion
    }
}
