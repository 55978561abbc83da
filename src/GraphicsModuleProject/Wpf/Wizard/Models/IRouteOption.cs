/*
 * Wizard route option with a settable IsSelected flag.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models
{
    public interface IRouteOption
    {
        bool IsSelected { get; set; }
    }
}
