/*
 * Checks that RetryService.Do repeats a failing call with no pause between tries. It returns the
 * first successful result, and when a given number of tries all fail it throws one
 * AggregateException holding each failure.
 */
using System;
using VELRATOR.ServicesModuleProject;
using Xunit;

namespace Enterprise.Tests.Services
{
    public class RetryServiceTests
    {
        [Fact]
        public void CallIsRepeatedUntilItSucceeds()
        {
            int calls = 0;
            // ++calls < 3 throws on calls 1 and 2 and returns "done" on call 3.
            var result = new RetryService().Do(() => ++calls < 3 ? throw new TimeoutException() : "done", TimeSpan.Zero);

            Assert.Equal("done", result);
            Assert.Equal(3, calls);
        }

        [Fact]
        public void CallThatNeverSucceedsEndsWithEveryFailure()
        {
            int calls = 0;
            // The third argument caps the tries at 2, so both calls fail and both exceptions are
            // gathered.
            var error = Assert.Throws<AggregateException>(() => new RetryService().Do(() => { calls++; throw new TimeoutException(); }, TimeSpan.Zero, 2));

            Assert.Equal(2, calls);
            Assert.Equal(2, error.InnerExceptions.Count);
        }
    }
}
