/*
 * Adorner placement enum: Inside or Outside, with Inside as default value 0.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf
{
    public enum AdornerPlacement { Inside, Outside };
}
