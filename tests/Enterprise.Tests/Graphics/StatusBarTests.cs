/*
 * Checks that StatusBarViewModel listens to StatusBarUpdateEvent on the aggregator it is given and
 * updates its two status texts from each message published.
 */
using Prism.Events;
using VELRATOR.GraphicsModuleProject.Wpf.SatusBar;
using Xunit;

namespace Enterprise.Tests.Graphics
{
    public class StatusBarTests
    {
        [Fact]
        public void PublishedMessagesReachTheStatusBar_AndAnEmptyOneKeepsThePreviousText()
        {
            var aggregator = new EventAggregator();
            var vm = new StatusBarViewModel(aggregator);
            var update = aggregator.GetEvent<StatusBarUpdateEvent>();

            update.Publish(new StatusBarUpdateEvent { Message1 = "Loading", Message2 = "user" });
            // Message1 replaces "Loading" with "Ready", while the empty Message2 leaves "user" in
            // place.
            update.Publish(new StatusBarUpdateEvent { Message1 = "Ready", Message2 = "" });

            Assert.Equal("Ready", vm.Status1);
            Assert.Equal("user", vm.Status2);
        }
    }
}
