using System;
using System.IO;
using log4net;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using Unity;
using VELRATOR.Interfaces.Service;

namespace VELRATOR.ServicesModuleProject
{
    /// <summary>
    /// Collects what log4net writes: each watcher puts its own MemoryAppenderWithEvents on the
    /// root logger, adds every new event to LogContent as one line ("date LEVEL logger -
    /// message") and raises Updated. Readers set LogContent to null once they have taken it.
    /// </summary>
    public class LogWatcherService : ILogWatcherService
    {
        private readonly MemoryAppenderWithEvents appender = new MemoryAppenderWithEvents();
        private readonly PatternLayout layout = new PatternLayout("%date %-5level %logger - %message%newline");

        public LogWatcherService(IUnityContainer container)
        {
            var hierarchy = (Hierarchy)LogManager.GetRepository();
            hierarchy.Root.AddAppender(appender);
            hierarchy.Configured = true;
            appender.Updated += HandleUpdate;
        }

        public string LogContent { get; set; }

        public event EventHandler Updated;

        private void HandleUpdate(object sender, EventArgs e)
        {
            var writer = new StringWriter();
            foreach (LoggingEvent loggingEvent in appender.PopAllEvents())
                layout.Format(writer, loggingEvent);
            LogContent += writer.ToString();
            Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
