using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    /// <summary>
    /// Wraps a task that is started but not awaited: when the task ends, PropertyChanged is
    /// raised for Status and IsCompleted, then for Result (success) or for the error properties
    /// (fault). A task already finished when wrapped raises nothing.
    /// </summary>
    public sealed class NotifyTaskCompletion<TResult> : INotifyPropertyChanged
    {
        public NotifyTaskCompletion(Task<TResult> task)
        {
            Task = task;
            if (!task.IsCompleted)
                WatchTaskAsync(task);
        }

        private async void WatchTaskAsync(Task task)
        {
            try
            {
                await task;
            }
            catch
            {
                // The fault is read through Exception and ErrorMessage.
            }
            Raise(nameof(Status));
            Raise(nameof(IsCompleted));
            if (task.IsFaulted)
            {
                Raise(nameof(IsFaulted));
                Raise(nameof(Exception));
                Raise(nameof(ErrorMessage));
            }
            else if (!task.IsCanceled)
            {
                Raise(nameof(IsSuccessfullyCompleted));
                Raise(nameof(Result));
            }
        }

        private void Raise(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Task<TResult> Task { get; }

        /// <summary>
        /// The task's result once it has succeeded; default(TResult) before that or after a fault.
        /// </summary>
        public TResult Result => Task.Status == TaskStatus.RanToCompletion ? Task.Result : default(TResult);

        public TaskStatus Status => Task.Status;

        public bool IsCompleted => Task.IsCompleted;

        public bool IsSuccessfullyCompleted => Task.Status == TaskStatus.RanToCompletion;

        public bool IsFaulted => Task.IsFaulted;

        public AggregateException Exception => Task.Exception;

        public string ErrorMessage => Exception?.InnerException?.Message;
    }
}
