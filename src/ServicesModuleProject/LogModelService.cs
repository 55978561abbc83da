/*
 * Keeps three observable lists of log lines, one per level, for UI binding. When the log watcher
 * raises Updated, its accumulated LogContent is split into lines. Each line is added on the WPF
 * dispatcher to the Debug, Info or Error list by a substring test. LogContent is then cleared so
 * the next update does not add the same lines again.
 */
using Unity;
using Prism.Mvvm;
using VELRATOR.Interfaces.Service;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using log4net.Core;

namespace VELRATOR.ServicesModuleProject
{
    public class LogModelService : BindableBase, ILogModelService
    {
        private ObservableCollection<string> debugLog;

        public ObservableCollection<string> DebugLog
        {
            get { return debugLog; }
            set { SetProperty(ref debugLog, value); }
        }

        private ObservableCollection<string> infoLog;

        public ObservableCollection<string> InfoLog
        {
            get { return infoLog; }
            set { SetProperty(ref infoLog, value); }
        }

        private ObservableCollection<string> errorLog;

        public ObservableCollection<string> ErrorLog
        {
            get { return errorLog; }
            set { SetProperty(ref errorLog, value); }
        }

        private ILogWatcherService logWatcherService;


        public LogModelService(IUnityContainer container, ILogWatcherService logWatcherService)
        {
            // Initialization of members.
            this.DebugLog = new ObservableCollection<string>();
            this.InfoLog = new ObservableCollection<string>();
            this.ErrorLog = new ObservableCollection<string>();

            // Subscription to an Event.
            this.logWatcherService = logWatcherService;
            // The handler both reads and clears the watcher's LogContent, so it expects fresh text
            // before each Updated.
            logWatcherService.Updated += logWatcher_Updated;

        }

        private void logWatcher_Updated(object sender, System.EventArgs e)
        {
            // Empty entries are kept, so "a\r\nb\r\n" gives "a", "b" and "". The empty string
            // matches no level and is dropped in mylog.
            var lines = logWatcherService.LogContent.Split(new[] { System.Environment.NewLine }, System.StringSplitOptions.None);

            Dispatcher dispatcher = null;
            // With no running WPF Application, no line is added, but LogContent is still cleared
            // below.
            if (Application.Current != null)
            {
                dispatcher = Application.Current.Dispatcher;
            }

            if (dispatcher != null)
            {
                foreach (var item in lines)
                {
                    // Invoke is synchronous, so every line is added in order before LogContent is
                    // cleared.
                    dispatcher.Invoke(() => mylog(item));
                }
            }

            logWatcherService.LogContent = null;

        }
        void mylog(string item)
        {
            // The first match wins: a line containing both "DEBUG" and "ERROR" goes to DebugLog.
            // Matching is case-sensitive, and lines with none of the three words are discarded.
            if (item.Contains("DEBUG"))
                DebugLog.Add(item);
            else if (item.Contains("INFO"))
                InfoLog.Add(item);
            else if (item.Contains("ERROR"))
                ErrorLog.Add(item);
        }
    }
}
