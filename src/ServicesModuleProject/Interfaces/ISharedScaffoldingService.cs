/*
 * Wraps work in reusable shells. Context overloads run a body against a DbContext, Timer overloads
 * time work with a stopwatch and logger under an operation name, TryCatch variants wrap actions or
 * functions, and UIThread variants take work aimed at the UI thread. Most shells come in both sync
 * and async or value-returning forms, and SwitchOffTryCatch is a settable switch.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Threading.Tasks;
using Prism.Logging;

namespace VELRATOR.ServicesModuleProject.Interfaces
{
    public interface ISharedScaffoldingService
    {
        string AgregateExeptionsMessages(Exception e);


        /// <summary>
        /// For testing
        /// </summary>
        bool SwitchOffTryCatch { get; set; }
        /// <summary>
        /// Some Context overloads also pass an id string through to the body, and one takes an
        /// error handler as well.
        /// </summary>
        void Context(DbContext ctx, IErrorHandlerService errorHandler, Action<DbContext> resultBody);
        void Context(DbContext ctx, Action<DbContext, string> resultBody, string idStr);

        void Context(DbContext ctx, Action<DbContext> resultBody);
        List<T> Context<T>(DbContext ctx, Func<DbContext, List<T>> resultBody);

        T Context<T>(DbContext ctx, Func<DbContext, string, T> resultBody, string idStr) where T : class;
        Task ContextAsync(DbContext ctx, Func<DbContext, string, Task> resultBody, string idStr);

        Task ContextAsync(DbContext ctx, Func<DbContext, Task> resultBody);
        Task<List<T>> ContextAsync<T>(DbContext ctx, Func<DbContext, Task<List<T>>> query);

        /// <summary>
        /// Timer takes the stopwatch and logger as arguments, while TryCatch_Timer takes only the
        /// work and an operation name.
        /// </summary>
        void Timer(IStopwatchService timer, ILoggerFacade logger, Action action, string operationName);
        Task Timer(IStopwatchService timer, ILoggerFacade logger, Func<Task> action, string operationName);

        T Timer<T>(IStopwatchService timer, ILoggerFacade logger, Func<T> function, string operationName);

        void TryCatch(Action action);
        void TryCatch_Timer(Action action, string operationName);
        void TryCatch_Timer_DbCtx(IErrorHandlerService errorHandler, IStopwatchService timer, ILoggerFacade logger,DbContext ctx, Action<DbContext> dbAction, string operationName);
        void TryCatch_Timer<T>(Func<List<T>> function, string operationName);
        T TryCatch<T>(Func<T> function);
        /// <summary>
        /// Because onSuccess has a default, a call with only an action fits both overloads, and C#
        /// then picks this one, since it needs no optional parameter filled in.
        /// </summary>
        void TryCatchThrow(Action action);
        void TryCatchThrow(Action action, Action onSuccess = null);

        void UIThread(Action action);

        void UIThread2(Action action);

        Task UIThread3(Func<Task> resultBody);
        Task UIThread4(Func<Task> resultBody);

    }
}
