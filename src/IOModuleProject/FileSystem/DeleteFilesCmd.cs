/*
 * Command that deletes each file in the FileInfo array passed to Execute; CanExecute returns true,
 * so nothing is checked first.
 */
using System;
using System.IO;
using System.Windows.Input;

namespace VELRATOR.IOModuleProject.FileSystem
{
    public class DeleteFilesCmd:ICommand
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
            FileInfo[] filesToDelete = (FileInfo[])parameter;
            // Deletion stops at the first failure, leaving earlier files removed and later ones
            // untouched.
            foreach (FileInfo file in filesToDelete)
            {
                System.IO.File.Delete(file.FullName);
            }
        }
        #endregion
    }
}
