/*
 * Command that moves each file in the FileInfo array passed to Execute into the folder held in
 * Path, keeping each file's name.
 */
using System;
using System.IO;
using System.Windows.Input;

namespace VELRATOR.IOModuleProject.FileSystem
{
    public class MoveFilesCmd : ICommand
    {
        public string Path { get; set; }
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
            FileInfo[] filesToMove = (FileInfo[])parameter;
            foreach (FileInfo file in filesToMove)
            {
                // Path is joined by plain concatenation, so it must end with a separator:
                // "D:\Archive\" plus "a.txt" gives "D:\Archive\a.txt".
                File.Move(file.FullName, Path+file.Name);
            }
        }
        #endregion
    }
}
