/*
 * Editor canvas operations; None is 0 and therefore the default.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.CanvasControls.Editor
{
    public enum EditorOperation { None, ShapeSelect, ShapeMove }
}
