/*
 * The save and open dialogs share one filter and default extension. The single-file load reuses
 * the open path with multiselect off and takes its first name.
 */
using Microsoft.Win32;

namespace VELRATOR.ServicesModuleProject.Dialog
{
    /// <summary>
    /// File dialogs for the XML files of shape groups, opening in DefaultDir. A cancelled dialog
    /// gives null.
    /// </summary>
    public class PathDialog : IPathDialog
    {
        private const string Filter = "XML (*.xml)|*.xml|All files (*.*)|*.*";

        public string DefaultDir { get; set; }

        public string GetSavePath()
        {
            SaveFileDialog dialog = new SaveFileDialog { InitialDirectory = DefaultDir, DefaultExt = ".xml", Filter = Filter };
            // ShowDialog returns bool?, so == true treats both false and null as a cancel.
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public string GetLoadPath()
        {
            // ?[0] passes on null for a cancelled dialog; otherwise FileNames holds the one chosen
            // file.
            return Open(false)?[0];
        }

        public string[] GetLoadPaths()
        {
            return Open(true);
        }

        private string[] Open(bool multiselect)
        {
            OpenFileDialog dialog = new OpenFileDialog { InitialDirectory = DefaultDir, DefaultExt = ".xml", Filter = Filter, Multiselect = multiselect };
            return dialog.ShowDialog() == true ? dialog.FileNames : null;
        }
    }
}
