/*
 * Classifies shapes by context, function and geometry; each enum starts with None, so a
 * default-initialized value reads as None.
 */
using System.Windows.Interactivity;
using System.Windows.Shapes;

namespace VELRATOR.ModelModuleProject.ShapesModel
{
    public enum UseContext
    {
        None,
        Physic,
        Logic,
        Graphics
    }

    public enum UseFunction
    {
        None,
        Socket,
        Cable
    }

    public enum ShapeType
    {
        None,
        Circle,
        Rectangle,
        Line,
        Cable,
        Pin
    }
}
