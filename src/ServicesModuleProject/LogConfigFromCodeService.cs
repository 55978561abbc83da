/*
 * Configures log4net in code through the injected IConfigureLog so that output goes to a fixed
 * text file. As a Prism logger, it writes every message at Info level whatever its category or
 * priority.
 */
using VELRATOR.Interfaces.Service;
using Prism.Logging;
using log4net;
using System.Windows;

namespace VELRATOR.ServicesModuleProject
{
    public class LogConfigFromCodeService : IMyLoggerService, ILoggerFacade
    {

        private static readonly ILog Logger = LogManager.GetLogger(typeof (LogConfigFromCodeService));
        private IConfigureLog logger;
        private string logDestination;

        public LogConfigFromCodeService(IConfigureLog logger)
        {
            this.logger = logger;
            LogDestination = @"C:\clis\log\TestsLog.txt";
            // The appender is configured once, with this path. Setting LogDestination later does
            // not move the output.
            logger.ConfigureFileAppender(LogDestination);
        }

        public void Log(string message, Category category, Priority priority)
        {
            Logger.Info(message);
        }

        public string LogDestination
        {
            get { return logDestination; }
            set { logDestination = value; }
        }

    }
}
