/*
 * Logging setup contract that points a file appender at a log file path.
 */
namespace VELRATOR.Interfaces.Service
{
    public interface IConfigureLog
    {
        void ConfigureFileAppender(string logFile);
    }
}
