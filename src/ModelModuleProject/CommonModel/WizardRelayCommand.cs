namespace VELRATOR.ModelModuleProject.CommonModel
{
    using System;

    /// <summary>
    /// The wizard pages' name for RelayCommand.
    /// </summary>
    public class WizardRelayCommand : RelayCommand
    {
        public WizardRelayCommand(Action execute, Func<bool> canExecute = null)
            : base(execute, canExecute)
        {
        }
    }
}
