namespace VELRATOR.ModelModuleProject.CommonModel
{
    using System;

    /// <summary>
    /// Command without a parameter; with no canExecute it can always run.
    /// </summary>
    public class RelayCommand : MyDelegateCommand
    {
        public RelayCommand(Action execute, Func<bool> canExecute = null)
            : base(o => execute(), canExecute == null ? (Func<object, bool>)null : o => canExecute())
        {
        }
    }
}
