/*
 * A line shape that can be tied to up to two pins. When it is moved by a delta, both endpoints
 * shift, and any connected pins are carried along through the pins' base move. That base move
 * bypasses the pins' own movePoint callbacks. The pin references are excluded from XML
 * serialization, so connections are not saved.
 */
using VELRATOR.ModelModuleProject.ShapesModel;
using System.Windows.Media.Media3D;

namespace VELRATOR.ModelModuleProject.ElectronicModel
{
    public class Cable : Line
    {
        [System.Xml.Serialization.XmlIgnore]
        public Pin Pin1, Pin2;

        public Cable() : this(new System.Windows.Point())
        { 
        }

        public Cable(System.Windows.Point p): base(p)
        {

        }

        /// <summary>
        /// Fills Pin1 first, then Pin2; a third pin is ignored, and passing the same pin twice
        /// fills both slots with it.
        /// </summary>
        public void SetConnection(Pin s)
        {
            if (Pin1 == null)
            {
                Pin1 = s;
            }
            else if (Pin2 == null)
            {
                Pin2 = s;
            }
        }

        /// <summary>
        /// Only the start point changes; P2, the contour and the visual are left as they are.
        /// </summary>
        public void MoveP1(double dx, double dy)
        {
            mc.X += dx;
            mc.Y += dy;
        }

        public void MoveP2(double dx, double dy)
        {
            P2.X += dx;
            P2.Y += dy;
        }

        public override void MoveDelta(double dx, double dy)
        {
            // Line.MoveDelta shifts MC, P2 and the line's contour by the same delta.
            base.MoveDelta(dx, dy);

            if (Pin1 != null)
            {
                // MoveDeltaFromBase runs Rectangle.MoveDelta, which moves the pin and its contour
                // without invoking the pin's movePoint callback.
                Pin1.MoveDeltaFromBase(dx, dy);
            }
            if (Pin2 != null)
            {
                Pin2.MoveDeltaFromBase(dx, dy);
            }
        }

    }
}
