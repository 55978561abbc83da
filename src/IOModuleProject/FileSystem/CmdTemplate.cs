/*
 * Skeleton command that any caller may execute: Execute only casts its parameter to a FileInfo
 * array and does nothing with it, so a parameter of another type throws InvalidCastException.
 */
using System;
using System.IO;
using System.Windows.Input;

namespace VELRATOR.IOModuleProject.FileSystem
{
    public class CmdTemplate: ICommand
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
            FileInfo[] filesOnly = (FileInfo[])parameter;
        }
        #endregion
    }
}
