/*
 * Opens a load dialog whose default filter lists csv files first, then all files.
 */
namespace VELRATOR.ServicesModuleProject
{
    public interface ILoadDialogService
    {
        string LoadFileDialog(string Filter = "Pliki csv (*.csv)|*.csv|Wszystkie pliki (*.*)|*.*", string initialDir = null);
    

    }
}
