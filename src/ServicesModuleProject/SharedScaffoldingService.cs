/*
 * Wraps caller-supplied delegates in shared behaviour: catching exceptions and passing them to an
 * error handler, disposing a DbContext after a body runs, running code on the WPF dispatcher
 * thread, and reporting elapsed time. Before HandleErrors receives an exception,
 * AgregateExeptionsMessages flattens it into one text. The SwitchOffTryCatch flag is read by every
 * TryCatch variant on each call; when set, exceptions propagate uncaught. The combined methods
 * nest these layers with TryCatch outermost, Timer next and the body innermost, so an exception in
 * the body skips the timing report and any Dispose call.
 */
namespace VELRATOR.ServicesModuleProject
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;
    using Unity;
    using VELRATOR.ServicesModuleProject.Interfaces;
    using Prism.Logging;
    using ModelModuleProject.CommonModel;


    public class SharedScaffoldingService : ISharedScaffoldingService
    {

        private IStopwatchService timerService;
        
        /// <summary>
        /// The combined methods pass this logger to Timer rather than any logger argument they
        /// receive.
        /// </summary>
        private ILoggerFacade loggerService;

        /// <summary>
        /// Receives the flattened exception text from the TryCatch variants whenever
        /// SwitchOffTryCatch is false.
        /// </summary>
        private IErrorHandlerService errorHandlerService;

        /// <summary>
        /// Receives one Timer report per completed timed operation.
        /// </summary>
        private ISharedReportingService reportingService;

        /// <summary>
        /// Defaults to false, so exceptions are caught until SwitchOffTryCatch is set.
        /// </summary>
        bool switchOffTryCatch;
        public SharedScaffoldingService(IStopwatchService timerService, ILoggerFacade loggerService, IErrorHandlerService errorHandlerService, ISharedReportingService reportingService)
        {
            this.timerService = timerService;
            this.loggerService = loggerService;
            this.errorHandlerService = errorHandlerService;
            this.reportingService = reportingService;
        }

        #region Conditional Helper Methods
        /// <summary>
        /// The condition is evaluated exactly once, and the action runs only when it returns true;
        /// no instance state is touched.
        /// </summary>
        public static void ConditionalRun(Func<bool> condition, Action action)
        {
            if (condition())
                action();
        }

        public static void ConditionElseRun(Func<bool> condition, Action action, Action elseAction)
        {
            if (condition())
                action();
            else
                elseAction();
        }
        #endregion

        #region TryCatch Helper Methods without operation timing

        /// <summary>
        /// Get full exception message for innner exceptions
        /// </summary>
        /// <param name="e">Thrown exception</param>
        /// <returns>String with exception message hierarchy</returns>
        public string AgregateExeptionsMessages(Exception e)
        {
            // Each exception level adds a block of message, target site and source followed by a
            // blank line; recursion appends inner exceptions after the outer one until
            // InnerException is null, so an exception wrapping one inner exception yields two
            // blocks, outermost first.
            StringBuilder sb = new StringBuilder();
            sb.Append($"Exeption message: {e.Message}{Environment.NewLine}");
            sb.Append($"TargetSite: {e.TargetSite}{Environment.NewLine}");
            sb.Append($"Source: {e.Source}{Environment.NewLine}");
            sb.Append(Environment.NewLine);
            if (e.InnerException != null)
            {
                sb.Append(AgregateExeptionsMessages(e.InnerException));
            }
            return sb.ToString();
        }

        public void TryCatch(Action action)
        {
            // Allow to turn on and off try catch for debug purposes
            if (this.SwitchOffTryCatch)
            {
                action();
            }
            else
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // The exception is swallowed after handling, so the caller returns normally
                    // and cannot tell a handled failure from success.
                    this.errorHandlerService.HandleErrors(this.AgregateExeptionsMessages(e));
                }
            }
        }

        public T TryCatch<T>(Func<T> function)
        {
            // Allow to turn on and off try catch for debug purposes
            if (this.SwitchOffTryCatch)
            {
                return function();
            }
            else
            {
                try
                {
                    return function();
                }
                catch (Exception e)
                {
                    this.errorHandlerService.HandleErrors(this.AgregateExeptionsMessages(e));
                    // A handled failure returns default(T), which is null for reference types and
                    // 0 for int, and so looks the same as a genuine default result.
                    return default(T);
                }
            }
        }

        public void TryCatchThrow(Action action)
        {
            // Allow to turn on and off try catch for debug purposes
            if (this.SwitchOffTryCatch)
            {
                action();
            }
            else
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    this.errorHandlerService.HandleErrors(this.AgregateExeptionsMessages(e));
                    // The bare throw rethrows with the original stack trace, so the error is both
                    // reported here and seen by the caller.
                    throw;
                }
            }
        }

        /// <summary>
        /// C# overload resolution prefers the one-parameter overload when onSuccess is omitted, so
        /// this version runs only when onSuccess is passed; it reports the error and returns
        /// without rethrowing.
        /// </summary>
        public void TryCatchThrow(Action action, Action onSuccess = null)
        {
            // Allow to turn on and off try catch for debug purposes
            if (this.SwitchOffTryCatch)
            {
                action();
            }
            else
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    this.errorHandlerService.HandleErrors(this.AgregateExeptionsMessages(e));
                    return;
                }
                // Runs only when action completes, because the catch returns; onSuccess is not
                // called when SwitchOffTryCatch is set.
                onSuccess?.Invoke();
            }
        }
        #endregion

        #region Synchronous DB context management
        /// <summary>
        /// Dispose runs only after resultBody returns; if the body throws, the exception propagates
        /// before the context is disposed.
        /// </summary>
        public void Context(DbContext ctx, Action<DbContext> resultBody)
        {
            resultBody(ctx);
            ctx.Dispose();
        }

        /// <summary>
        /// The context is disposed before the list is returned, so resultBody must fully
        /// materialize the list beforehand.
        /// </summary>
        public List<T> Context<T>(DbContext ctx, Func<DbContext, List<T>> resultBody)
        {
            List<T> result = resultBody(ctx);
            ctx.Dispose();
            return result;
        }

        public void Context(DbContext ctx, IErrorHandlerService errorHandler, Action<DbContext> resultBody)
        {
              // Both the body and Dispose run inside TryCatch, so a failing body is reported to
              // the handler supplied at construction and the context stays undisposed.
              this.TryCatch(() =>
              {
                  resultBody(ctx);
                  ctx.Dispose();
              });
        }
        /// <summary>
        /// The idStr argument is handed to the body unchanged.
        /// </summary>
        public void Context(DbContext ctx, Action<DbContext, string> resultBody, string idStr)
        {
            resultBody(ctx, idStr);
            ctx.Dispose();
        }

        public T Context<T>(DbContext ctx, Func<DbContext, string, T> resultBody, string idStr) where T : class
        {
            // The class constraint permits the null initial value; the result is whatever the body
            // returns.
            T result = null;
            result = resultBody(ctx, idStr);
            ctx.Dispose();
            return result;
        }
        #endregion

        #region Asynchronous DB context management
        public async Task<List<T>> ContextAsync<T>(DbContext ctx, Func<DbContext, Task<List<T>>> query)
        {
            // Awaiting keeps the context alive until the query completes; a faulted task throws
            // here and Dispose is not reached.
            List<T> result = await query(ctx);

            ctx.Dispose();
            return result;
        }

        public async Task ContextAsync(DbContext ctx, Func<DbContext, Task> resultBody)
        {
            // Same ordering as the list overload: dispose only after the awaited body finishes
            // without throwing.
            await resultBody(ctx);
            ctx.Dispose();
        }

        public async Task ContextAsync(DbContext ctx, Func<DbContext, string, Task> resultBody, string idStr)
        {
            await resultBody(ctx, idStr);
            ctx.Dispose();
        }
        #endregion

        #region Dispatcher methods

        public void UIThread(Action action)
        {
              // Dispatcher.Invoke blocks the calling thread until the action finishes on the UI
              // thread, and exceptions from the action propagate back to the caller.
              Application.Current.Dispatcher.Invoke(() =>
              {
                  action();
              });
        }

        public void UIThread2(Action action)
        {
            // On the UI thread the action runs inline; otherwise Invoke re-enters this method on
            // the UI thread, where CheckAccess then succeeds, so the recursion goes one level deep
            // at most.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() => this.UIThread2(action));
            }
        }

        public async Task UIThread3(Func<Task> resultBody)
        {
            // InvokeAsync queues resultBody and yields the Task it returns; awaiting that Task
            // waits until the body finishes and observes its exceptions.
            await await Application.Current.Dispatcher.InvokeAsync(resultBody);
        }

        public async Task UIThread4(Func<Task> resultBody)
        {
            // Mirrors UIThread2 for async bodies: run and await directly on the UI thread, or hop
            // to it exactly once.
            if( Application.Current.Dispatcher.CheckAccess() )
            {
                await resultBody();
            }
            else
            {
                // The lambda returns the Task from UIThread4 on the UI thread; awaiting it waits
                // for resultBody to finish and observes its exceptions here.
                await await Application.Current.Dispatcher.InvokeAsync(() => this.UIThread4(resultBody));
            }
        }
        #endregion

        #region Timer method
        public void Timer(IStopwatchService timer, ILoggerFacade logger, Action action, string operationName)
        {
            // Report only follows a completed action; if it throws, Stop, Report and Reset are
            // skipped. Reset zeroes the caller's stopwatch for reuse, so a 120 ms action reports
            // 120 under operationName and leaves the timer at 0.
            timer.Start();
              action?.Invoke();
              timer.Stop();
            this.reportingService.Report(SharedMessageType.Timer, timer.Milliseconds, operationName);
              timer.Reset();
        }

        public T Timer<T>(IStopwatchService timer, ILoggerFacade logger, Func<T> function, string operationName)
        {
            // With a null function the near-zero elapsed time is still reported and default(T) is
            // returned.
            T result = default(T);
            timer.Start();
            if (function != null)
            {
                result = function();
            }
            timer.Stop();
            this.reportingService.Report(SharedMessageType.Timer, timer.Milliseconds, operationName);
            timer.Reset();
            return result;
        }

        public async Task Timer(IStopwatchService timer, ILoggerFacade logger, Func<Task> action, string operationName)
        {
            timer.Start();
              // A null action still produces a report of roughly zero milliseconds.
              if (null != action) await action();
              timer.Stop();
              this.reportingService.Report(SharedMessageType.Timer, timer.Milliseconds, operationName);
              timer.Reset();
        }
        #endregion

        #region Switch For TryCatch
        /// <summary>
        /// Read at the start of every TryCatch call, so changing it affects only calls made
        /// afterwards.
        /// </summary>
        public bool SwitchOffTryCatch
        {
            set => this.switchOffTryCatch = value;
            get => this.switchOffTryCatch;
        }
        #endregion

        #region Combined methods
        public void TryCatch_Timer_DbCtx(
            IErrorHandlerService errorHandler, 
            IStopwatchService timer, 
            ILoggerFacade logger,
            DbContext ctx, 
            Action<DbContext> dbAction, 
            string operationName)
        {
              // Order is TryCatch, then Timer, then the database action and disposal; an exception
              // in dbAction skips both the timing report and Dispose, and is then handled by
              // TryCatch.
              this.TryCatch(() =>
              {
                    this.Timer(timer, this.loggerService, () => 
                    {
                        dbAction(ctx);
                        ctx.Dispose();
                    }, operationName);
              });
        }

        public void TryCatch_Timer(Action action, string operationName)
        {
            // A fresh stopwatch per call means concurrent calls never share timing state.
            StopwatchService timer = new StopwatchService();
            this.TryCatch(() =>
            {
                this.Timer(timer, this.loggerService, () =>
                {
                    action();
                }, operationName);
            });
        }

        public void TryCatch_Timer<T>(Func<List<T>> function, string operationName)
        {
            this.TryCatch(() =>
            {
                this.Timer(new StopwatchService() , this.loggerService, () =>
                {
                    // The list returned by function is discarded; only the timing report and error
                    // handling take effect.
                    function();
                }, operationName);
            });
        }
        #endregion
    }
}
