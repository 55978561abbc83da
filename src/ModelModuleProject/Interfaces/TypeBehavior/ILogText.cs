/*
 * Exposes a read-only text for writing to a log.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ILogText
    {
        string LogText { get; }
    }
}
