/*
 * Runs an action up to retryCount times and returns the first successful result. It sleeps
 * retryInterval after each failure and finally throws all the collected exceptions together. The
 * void overload wraps the action in a function that returns null.
 */
using VELRATOR.ServicesModuleProject.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;

namespace VELRATOR.ServicesModuleProject
{
    public class RetryService : IRetryService
    {
        public void Do(Action action, TimeSpan retryInterval, int retryCount = 3)
        {
            Do<object>(() =>
            {
                action();
                return null;
            }, retryInterval, retryCount);
        }

        public T Do<T>(Func<T> action, TimeSpan retryInterval, int retryCount = 3)
        {
            var exceptions = new List<Exception>();

            for (int retry = 0; retry < retryCount; retry++)
            {
                try
                {
                    return action();
                }
                catch (Exception ex)
                {
                    exceptions.Add(ex);
                    // The sleep also follows the last failed attempt, so three failures cost three
                    // intervals before the throw.
                    Thread.Sleep(retryInterval);
                }
            }
            // With a retryCount of zero or less, the action never runs, and an AggregateException
            // with no inner exceptions is thrown.
            throw new AggregateException(exceptions);
        }
    }
}
