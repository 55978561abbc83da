/*
 * Stopwatch contract: reset, start, stop, elapsed milliseconds, and whether timing is high
 * resolution.
 */
namespace VELRATOR.ServicesModuleProject.Interfaces
{
    public interface IStopwatchService
    {

        bool IsHighResolution { get; }

        long Milliseconds { get; }

        void Reset();

        void Start();

        void Stop();
    }
}
