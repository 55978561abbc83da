/*
 * Checks NotifyTaskCompletion against a task finished by hand. The test listens to
 * PropertyChanged, completes or faults the TaskCompletionSource, then waits for the Result or
 * ErrorMessage notification before reading the wrapper's state. The handler may run on another
 * thread, so the raised names are collected under a lock.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VELRATOR.ModelModuleProject.CommonModel;
using Xunit;

namespace Enterprise.Tests.Common
{
    public class NotifyTaskCompletionTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task RaisesResultOnSuccessAndErrorPropertiesOnFault(bool fault)
        {
            var source = new TaskCompletionSource<string>();
            var watched = new NotifyTaskCompletion<string>(source.Task);
            var raised = new List<string>();
            var last = new TaskCompletionSource<bool>();
            watched.PropertyChanged += (s, e) =>
            {
                lock (raised) raised.Add(e.PropertyName);
                if (e.PropertyName == "Result" || e.PropertyName == "ErrorMessage") last.TrySetResult(true);
            };
            Assert.Null(watched.Result);

            if (fault)
                source.SetException(new InvalidOperationException("no connection"));
            else
                source.SetResult("dictionaries loaded");

            // WhenAny returns the first task to finish; if the five-second delay wins, the
            // assertion fails instead of the test hanging.
            Assert.Same(last.Task, await Task.WhenAny(last.Task, Task.Delay(5000)));
            Assert.Contains("IsCompleted", raised);
            Assert.True(watched.IsCompleted);
            Assert.Equal(fault, watched.IsFaulted);
            Assert.Equal(!fault, watched.IsSuccessfullyCompleted);
            Assert.Equal(fault ? null : "dictionaries loaded", watched.Result);
            Assert.Equal(fault ? "no connection" : null, watched.ErrorMessage);
            // A faulted task raises no Result notification.
            Assert.Equal(!fault, raised.Contains("Result"));
        }
    }
}
