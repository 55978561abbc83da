using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// The content host that the shells and item views wrap their layout in (x:Name LoadingAdorner).
    /// </summary>
    public class AdornedControl : ContentControl
    {
    }
}
