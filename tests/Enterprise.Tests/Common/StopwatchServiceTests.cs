/*
 * Checks that StopwatchService's Milliseconds grows only between Start and Stop and drops to zero
 * on Reset.
 */
using System.Threading;
using VELRATOR.ServicesModuleProject;
using Xunit;

namespace Enterprise.Tests.Common
{
    public class StopwatchServiceTests
    {
        [Fact]
        public void CountsOnlyWhileRunningUntilReset()
        {
            var timer = new StopwatchService();
            timer.Start();
            Thread.Sleep(60);
            timer.Stop();
            long measured = timer.Milliseconds;
            Thread.Sleep(60);

            Assert.InRange(measured, 50, 5000);
            // The second sleep came after Stop, so the reading must not have moved.
            Assert.Equal(measured, timer.Milliseconds);
            timer.Reset();
            Assert.Equal(0, timer.Milliseconds);
        }
    }
}
