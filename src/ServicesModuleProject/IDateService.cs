/*
 * Returns the current time as text in the given format.
 */
namespace VELRATOR.ServicesModuleProject
{
    public interface IDateService
    {
        string FormatNow(string format);
    }
}
