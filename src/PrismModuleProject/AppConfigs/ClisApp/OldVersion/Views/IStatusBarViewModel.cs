/*
 * Exposes a settable status bar view model by its concrete type.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    public interface IStatusBarViewModel
    {
        StatusBarViewModel statusVM { get; set; }
    }
}
