/*
 * Maps a FileType to the file name, extension and filter settings used by a file dialog.
 */
namespace VELRATOR.IOModuleProject
{
    public class DialogConfig
    {
        private string fileName;
        private string extension;
        private string filter;

        public DialogConfig(FileType type)
        {
            // FileType values other than Text and Csv match no case, so all three properties stay
            // null.
            switch (type)
            {
                case FileType.Text:
                    FileName = "";
                    Extension = ".txt";
                    // The filter follows the dialog format of a display label, a pipe, then the
                    // match pattern.
                    Filter = "Text documents (.txt)|*.txt";
                    break;
                case FileType.Csv:
                    FileName = "";
                    Extension = ".csv";
                    Filter = "Csv documents (.csv)|*.csv";
                    break;
            };
        }

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        public string Extension
        {
            get
            {
                return extension;
            }
            set
            {
                extension = value;
            }
        }

        public string Filter
        {
            get
            {
                return filter;
            }
            set
            {
                filter = value;
            }
        }
    }
}
