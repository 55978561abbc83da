// Stand-in for Prism 6 (not served here): only the members this project calls.
namespace Prism.Logging
{
    /// <summary>
    /// The logger the bootstrapper creates and registers in the container.
    /// </summary>
    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }

    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }

    public enum Priority
    {
        None,
        High,
        Medium,
        Low
    }
}
