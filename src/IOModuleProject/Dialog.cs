/*
 * Abstract base for file dialogs: the constructor builds a DialogConfig for the given FileType,
 * and derived classes implement ConfigureDialog and RunDialog, with Path as a settable property
 * they can fill.
 */
namespace VELRATOR.IOModuleProject
{
    public abstract class Dialog
    {
        private DialogConfig dialogConfig;
        private string path;

        public Dialog(FileType type)
        {
            Config = new DialogConfig(type);
        }

        public DialogConfig Config
        {
            get
            {
                return dialogConfig;
            }
            set
            {
                dialogConfig = value;
            }
        }

        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }

        public abstract void ConfigureDialog();
        public abstract void RunDialog();
    }
}
