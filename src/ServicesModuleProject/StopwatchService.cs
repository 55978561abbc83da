using System.Diagnostics;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.ServicesModuleProject
{
    /// <summary>
    /// Times operations with System.Diagnostics.Stopwatch; Milliseconds is the time elapsed over
    /// all Start/Stop runs since the last Reset.
    /// </summary>
    public class StopwatchService : IStopwatchService
    {
        private readonly Stopwatch stopwatch = new Stopwatch();

        public bool IsHighResolution => Stopwatch.IsHighResolution;

        public long Milliseconds => stopwatch.ElapsedMilliseconds;

        public void Reset() => stopwatch.Reset();

        public void Start() => stopwatch.Start();

        public void Stop() => stopwatch.Stop();
    }
}
