/*
 * Builds a UTF-8 file appender that writes date, level, logger name and message, and attaches it
 * to the log4net root through BasicConfigurator. It then lowers the root level to Debug so that
 * debug entries reach the file. ConfigureFileAppender is the entry point, and GetFileAppender only
 * creates and activates the appender.
 */
using System.Text;
using VELRATOR.Interfaces.Service;
using Prism.Logging;
using log4net;
using log4net.Layout;
using log4net.Appender;
using System.Windows;
using log4net.Config;
using log4net.Repository.Hierarchy;
using log4net.Core;

namespace VELRATOR.ServicesModuleProject
{
    /// <summary>
    /// This is an example of a class that is only configuring Log4Net, but does NOT
    /// implement ILoggerFacade or anything like that.
    /// 
    /// </summary>
    public class Log4NetPart : IConfigureLog
    {



        public void ConfigureFileAppender(string logFile)
        {
            IAppender appender = GetFileAppender(logFile);
            BasicConfigurator.Configure(appender);
            // The cast relies on log4net's default repository being a Hierarchy, which gives
            // access to the root logger's level.
            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            hierarchy.Root.Level = Level.Debug;
        }

        private IAppender GetFileAppender(string logFile)
        {
            PatternLayout patternLayout = new PatternLayout("%date %-5level %logger - %message%newline");
            // The layout must be activated after construction, before the appender uses it.
            patternLayout.ActivateOptions();
            FileAppender fileAppender = new FileAppender()
            {
                File = logFile,
                Encoding = Encoding.UTF8,
                Threshold = log4net.Core.Level.Debug,
                Layout = patternLayout
            };
            // ActivateOptions applies the properties set above and opens the log file. Without it,
            // the appender does not write.
            fileAppender.ActivateOptions();
            return fileAppender;
        }




    }
}
