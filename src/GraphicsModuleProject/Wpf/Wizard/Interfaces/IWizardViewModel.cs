/*
 * Wizard view model contract: next and previous commands for binding, an IsOnLastStep flag, a
 * settable ExecutingFinalAction flag, and Cancel.
 */
using System.Windows.Input;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard.Interfaces
{
    public interface IWizardViewModel
    {
        ICommand MoveNextCommand { get; }

        ICommand MovePreviousCommand { get; }

        bool IsOnLastStep { get; }

        bool ExecutingFinalAction { get; set; }

        void Cancel();
    }
}
