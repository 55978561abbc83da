/*
 * Collects log text for display, split into a debug list and an info list. The constructor creates
 * a LogWatcherService from the Unity container and subscribes to its Updated event. On each update
 * the handler splits LogContent into lines and passes each one, on the WPF UI thread, to mylog.
 * mylog files the line by the level word it contains. LogContent is then set to null, so a later
 * update carries only text that arrived after it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Unity;
using Prism.Mvvm;
using VELRATOR.ServicesModuleProject;
using Prism.Commands;
using log4net.Core;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    public class LoggerViewModel : BindableBase
    {
        #region VELRATOR LogWatcher
        /// <summary>
        /// Created in the constructor and kept for the view model's lifetime; its Updated event
        /// drives all changes to the two collections.
        /// </summary>
        LogWatcherService logWatcher = null;
        #endregion

        #region Constructor
        public LoggerViewModel(IUnityContainer container)
        {
            this.container = container;
            DebugLog = new ObservableCollection<string>();
            InfoLog = new ObservableCollection<string>();
            logWatcher = new LogWatcherService(container);
            logWatcher.Updated += logWatcher_Updated;
        }

        /// <summary>
        /// the LogWatcher has new contents
        /// </summary>
        void logWatcher_Updated(object sender, EventArgs e)
        {
            // Splitting on Environment.NewLine with StringSplitOptions.None keeps empty lines, but
            // mylog drops them because they contain neither level word.
            var input = logWatcher.LogContent.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            Dispatcher dispatcher = null;
            if (Application.Current != null)
            {
                dispatcher = Application.Current.Dispatcher;
            }
            // Without a running Application there is no dispatcher, so the lines are dropped but
            // LogContent is still cleared below.
            if (dispatcher != null)
            {
                foreach (var item in input)
                {
                    // Invoke blocks until each line is added, because ObservableCollection changes
                    // bound to list views must happen on the UI thread; this costs one dispatcher
                    // call per line.
                    dispatcher.Invoke(() =>
                    {
                        mylog(item);
                    });
                }
            }
            logWatcher.LogContent = null;
        }

        void mylog(string item)
        {
            // DEBUG is tested first, so a line containing both words goes only to DebugLog; for
            // example "12:00 INFO x" goes to InfoLog, and a line with neither word is discarded.
            if (item.Contains("DEBUG"))
                DebugLog.Add(item);
            else if (item.Contains("INFO"))
                InfoLog.Add(item);
        }
        #endregion

        #region Properties
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        /// <summary>
        /// Collection as the data source of debugLogListView
        /// </summary>
        public ObservableCollection<string> DebugLog
        {
            get { return debugLog; }
            // SetProperty raises PropertyChanged only when a different collection is assigned;
            // adding items is reported by the collection itself.
            set { SetProperty(ref debugLog, value); }
        }

        /// <summary>
        /// Collection as the data source of infoLogListView
        /// </summary>
        public ObservableCollection<string> InfoLog
        {
            get { return infoLog; }
            set { SetProperty(ref infoLog, value); }
        }


        #endregion

        #region Fields
        string _title = "Log";
        ObservableCollection<string> debugLog;
        ObservableCollection<string> infoLog;
        IUnityContainer container;
        #endregion
    }
}
