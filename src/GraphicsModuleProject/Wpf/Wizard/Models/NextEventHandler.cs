/*
 * Delegate signature for wizard next-step handlers; the current step arrives untyped, as object.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models
{
    public delegate void NextEventHandler(object currentStep);
}
