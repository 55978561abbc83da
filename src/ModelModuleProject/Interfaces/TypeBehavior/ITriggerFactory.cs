/*
 * Creates a WPF trigger action for FrameworkElement, chosen by an integer type code.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ITriggerFactory
    {
        TriggerAction<FrameworkElement> TriggerActionsFactory(int type);
    }
}
