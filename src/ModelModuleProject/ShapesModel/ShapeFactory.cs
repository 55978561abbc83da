/*
 * Builds Shape instances from a ShapeType value through three GetShape overloads. The first uses
 * parameterless constructors, sets radius or size afterwards, and returns null for any type it
 * does not handle. The second and third pass the anchor point and dimensions to constructors, set
 * context and image (the third also sets function), and fall back to a Circle for unhandled types.
 * Arguments that do not apply to a type are ignored, such as radius for a Rectangle or filled for
 * a Line.
 */
using VELRATOR.ModelModuleProject.ElectronicModel;
using System.Windows;
using System.Windows.Media;

namespace VELRATOR.ModelModuleProject.ShapesModel
{
    public static class ShapeFactory
    {
        /// <summary>
        /// With the defaults, this gives a circle of radius 100, or a rectangle or pin of 100x100.
        /// </summary>
        public static Shape GetShape(ShapeType SelectedShape, Color color, bool filled = true, double radius = 100, double width = 100, double height = 100)
        {
            Shape shape = null;

            switch (SelectedShape)
            {
                case ShapeType.Circle:
                    shape = new Circle() { color = color, filled = filled };
                    ((Circle)shape).Radius = radius;
                    break;
                case ShapeType.Rectangle:
                    shape = new Rectangle() { color = color, filled = filled };
                    ((Rectangle)shape).Size = new Size(width, height);
                    break;
                // Line and Cable receive only the color; filled, radius, width and height are
                // ignored.
                case ShapeType.Line:
                    shape = new Line() { color = color };
                    break;
                case ShapeType.Cable:
                    shape = new Cable() { color = color};
                    break;
                case ShapeType.Pin:
                    shape = new Pin() { color = color, filled = filled };
                    ((Pin)shape).Size = new Size(width, height);
                    break;
            }

            // Null when SelectedShape matches none of the five cases, so callers must check before
            // use.
            return shape;
        }

        /// <summary>
        /// mc is passed to each constructor as the shape's anchor; flag is stored only in the
        /// explicit Circle case, so rectangles, lines and the fallback circle drop it.
        /// </summary>
        public static Shape GetShape(ShapeType SelectedShape, UseContext context, Point mc, System.Windows.Media.Color color, string flag, bool filled = true, double radius = 100, double width = 100, double height = 100, string image = "")
        {
            Shape shape = null;

            switch (SelectedShape)
            {
                case ShapeType.Circle:
                    shape = new Circle(mc, radius) { color = color, filled = filled, context = context, flag = flag, Image = image };
                    break;
                case ShapeType.Rectangle:
                    shape = new Rectangle(mc, width, height) { color = color, filled = filled, context = context, Image = image };
                    break;
                case ShapeType.Line:
                    shape = new Line(mc) { color = color, context = context, Image = image };
                    break;
                // Any other value, including Cable and Pin, yields a Circle at mc with the given
                // radius and no flag.
                default:
                    shape = new Circle(mc, radius) { color = color, filled = filled, context = context, Image = image };
                    break;
            }

            return shape;
        }

        /// <summary>
        /// Like the previous overload, but it also assigns function and builds Cable and Pin; flag
        /// again reaches only the explicit Circle case.
        /// </summary>
        public static Shape GetShape(ShapeType SelectedShape, UseContext context, UseFunction function, Point mc, System.Windows.Media.Color color, string flag, bool filled = true, double radius = 100, double width = 100, double height = 100, string image = "")
        {
            Shape shape = null;

            switch (SelectedShape)
            {
                case ShapeType.Circle:
                    shape = new Circle(mc, radius) { color = color, filled = filled, context = context, function=function, flag = flag, Image = image };
                    break;
                case ShapeType.Rectangle:
                    shape = new Rectangle(mc, width, height) { color = color, filled = filled, context = context, function=function, Image = image };
                    break;
                case ShapeType.Line:
                    shape = new Line(mc) { color = color, context = context, function=function, Image = image };
                    break;
                case ShapeType.Cable:
                    shape = new Cable(mc) { color = color, context = context, function = function, Image = image };
                    break;
                case ShapeType.Pin:
                    // A Pin is sized from width and height, like a Rectangle.
                    shape = new Pin(mc, width, height) { color = color, filled = filled, context = context, function=function, Image = image };
                    break;
                default:
                    // Fallback for any ShapeType value not listed above: a Circle with the given
                    // radius.
                    shape = new Circle(mc, radius) { color = color, filled = filled, context = context, function=function, Image = image };
                    break;
            }

            return shape;
        }
    }
}
