/*
 * Checks two view models without a running shell. SplashViewModel reacts to MessageUpdateEvent and
 * AlarmUpdateEvent published on an event aggregator. The second command of CustomPopupViewModel
 * raises only the second interaction request.
 */
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Splash.Events;
using Splash.ViewModels;
using System.Collections.Generic;
using VELRATOR.GraphicsModuleProject.Wpf;
using Xunit;

namespace Enterprise.Tests.Prism
{
    public class PrismJoinsTests
    {
        [Fact]
        public void SplashViewModel_AppendsPublishedMessagesAndAlarms_AndSkipsEmptyOnes()
        {
            var aggregator = new EventAggregator();
            var vm = new SplashViewModel(aggregator);
            var changed = new List<string>();
            // Every change notification records its property name, so the list also counts how
            // many times each property was raised.
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            aggregator.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent { Message = "Loading" });
            aggregator.GetEvent<MessageUpdateEvent>().Publish(new MessageUpdateEvent { Message = "" });
            aggregator.GetEvent<AlarmUpdateEvent>().Publish(new AlarmUpdateEvent { Alarm = "Authentication pending" });

            // EndsWith is used because the message is appended after earlier text, followed by
            // "...".
            Assert.EndsWith("Loading...", vm.Status);
            Assert.EndsWith("Authentication pending", vm.Alarm);
            // Only one Status change appears, so the empty message added no text and raised no
            // notification.
            Assert.Equal(new[] { "Status", "Alarm" }, changed);
        }

        [Fact]
        public void CustomPopupViewModel_SecondCommandRaisesSecondRequestWithTheConfirmation()
        {
            // The Bootstrapper's handler of ShowCustomMessageBox22 does this with the shell's popup.
            var vm = new CustomPopupViewModel { Confirmation = new Confirmation { Title = "t", Content = "c" } };
            // Each handler stores the context of its own request, so raising the wrong request
            // would show up in first.
            object first = null, second = null;
            vm.CustomPopupViewRequest.Raised += (s, e) => first = e.Context;
            vm.CustomPopupViewRequest2.Raised += (s, e) => second = e.Context;

            vm.RaiseCustomPopupViewCommand2.Execute(null);

            Assert.Null(first);
            // The context passed is the view model's own Confirmation object.
            Assert.Same(vm.Confirmation, second);
        }
    }
}
