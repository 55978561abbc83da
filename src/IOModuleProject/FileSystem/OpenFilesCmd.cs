/*
 * Command that opens each file in the FileInfo array passed to Execute through the shell, so the
 * program associated with each file type handles it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Input;

namespace VELRATOR.IOModuleProject.FileSystem
{
    public class OpenFilesCmd : ICommand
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
            FileInfo[] filesToOpen = (FileInfo[])parameter;
            foreach (FileInfo file in filesToOpen)
            {
                Process.Start(file.FullName);
                // Blocks the calling thread for one second per file, so five files hold it for
                // about five seconds.
                Thread.Sleep(1000);
            }
        }
        #endregion
    }
}
