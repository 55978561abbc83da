using System.Windows;
using System.Windows.Media;
using VELRATOR.MathModuleProject.Type.Vector;

namespace VELRATOR.MathModuleProject
{
    public class MsRect
    {
        //object of type Rectangle used for drawing on the screen

        public System.Windows.Rect rect;
    }

    /// <summary>
    /// Axis-aligned rectangle given by two corner points and a fill colour; P0 and P1 are stored as
    /// passed, not reordered.
    /// </summary>
    public class Rect
    {
        public Vector2D P0, P1;
        public Color Color;

        public Rect(Vector2D p0, Vector2D p1, Color color)
        {
            P0 = p0; P1 = p1; Color = color;
        }
    }
}
