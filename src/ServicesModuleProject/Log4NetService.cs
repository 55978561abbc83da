/*
 * Forwards Prism log calls to a log4net logger that is configured from the application's XML
 * configuration when the service is constructed. The category picks the log4net method, and the
 * priority is not used.
 */
using System;
using Prism.Logging;
using log4net;
using log4net.Repository.Hierarchy;

namespace VELRATOR.ServicesModuleProject
{
    public class Log4NetService : ILoggerFacade
    {
        /// <summary>
        /// The logger is static, so every instance shares it, and entries carry the name of
        /// log4net's Logger type.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Logger));

        public Log4NetService()
        {

            log4net.Config.XmlConfigurator.Configure();

        }

        public void Log(string message, Category category, Priority priority)
        {
            switch (category)
            {
                case Category.Debug:
                    logger.Debug(message);
                    break;
                case Category.Warn:
                    logger.Debug(message);
                    break;
                case Category.Exception:
                    logger.Error(message);
                    break;
                case Category.Info:
                    logger.Info(message);
                    break;
            }
        }
    }
}
