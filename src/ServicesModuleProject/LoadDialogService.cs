using System.IO;
using Microsoft.Win32;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.ServicesModuleProject
{
    /// <summary>
    /// Asks for a file to open. initialDir may be the last file chosen: the dialog then opens in
    /// its folder. A cancelled dialog gives null.
    /// </summary>
    public class LoadDialogService : ILoadDialogService
    {
        private readonly IPathService pathService;

        public LoadDialogService(IPathService pathService)
        {
            this.pathService = pathService;
        }

        public string LoadFileDialog(string Filter = "Pliki csv (*.csv)|*.csv|Wszystkie pliki (*.*)|*.*", string initialDir = null)
        {
            var dialog = new OpenFileDialog { Filter = Filter };
            if (initialDir != null && pathService.IsValid(initialDir))
                dialog.InitialDirectory = File.Exists(initialDir) ? Path.GetDirectoryName(initialDir) : initialDir;
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
