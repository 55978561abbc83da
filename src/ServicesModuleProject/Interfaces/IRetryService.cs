/*
 * Runs either an action or a function that returns T, given a retry interval and a retry count
 * that defaults to three.
 */
using System;

namespace VELRATOR.ServicesModuleProject.Interfaces
{
    public interface IRetryService
    {
        #region only ActionMethods (not functional)
        void Do(Action action, TimeSpan retryInterval, int retryCount = 3);

        #endregion only ActionMethods

        #region only Functional methods
        T Do<T>(Func<T> action, TimeSpan retryInterval, int retryCount = 3);

        #endregion only Functional methods
    }
}
