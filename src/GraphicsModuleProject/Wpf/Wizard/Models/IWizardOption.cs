/*
 * Read-only wizard option: selection state plus the text to display.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models
{
    public interface IWizardOption
    {
        bool IsSelected { get; }
        string DisplayName { get; }
    }
}
