/*
 * Contract for showing a message with an optional title, empty by default.
 */
namespace VELRATOR.Interfaces.Service
{
    public interface IOutputService
    {
        void Output(string message, string title = "");
    }
}
