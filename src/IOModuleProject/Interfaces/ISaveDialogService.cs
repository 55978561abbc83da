/*
 * Save-dialog contract returning a string; the default Filter uses description|pattern pairs for
 * csv files and all files.
 */
namespace VELRATOR.IOModuleProject.Interfaces
{
    public interface ISaveDialogService
    {
        string SaveFileDialog(string name, string Filter = "Pliki csv (*.csv)|*.csv|Wszystkie pliki (*.*)|*.*");
    }
}
