using Prism.Commands;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion
{
    /// <summary>
    /// Commands shared across view models: the shell runs ShutdownCommand, with the window's
    /// CancelEventArgs, when it is closing; each registered command may cancel the closing.
    /// </summary>
    public static class Commands
    {
        public static readonly CompositeCommand ShutdownCommand = new CompositeCommand();
    }
}
