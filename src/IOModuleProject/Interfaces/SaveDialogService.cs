using Microsoft.Win32;

namespace VELRATOR.IOModuleProject.Interfaces
{
    /// <summary>
    /// Asks where to save, offering name as the file name; a cancelled dialog gives null.
    /// </summary>
    public class SaveDialogService : ISaveDialogService
    {
        public string SaveFileDialog(string name, string Filter = "Pliki csv (*.csv)|*.csv|Wszystkie pliki (*.*)|*.*")
        {
            var dialog = new SaveFileDialog { FileName = name, Filter = Filter };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
