/*
 * Draws a translucent disc centred on its parent Circle with a radius 20 larger, used to highlight
 * selection. Init copies size and centre from the parent and restores the grey single-selection
 * look; GroupSelectionContour switches to a stronger red look.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace VELRATOR.ModelModuleProject.ShapesModel
{
    public class CircleContour: Shape, ICloneable
    {
        public Circle parent = null;
        double bme = 0;
        public CircleContour(Circle parent)
        {
            this.parent = parent;
            Init();
        }
        public void Init()
        {
            // For example, a parent radius of 10 gives 30.
            Radius = parent.Radius + 20;
            mc.X = parent.MC.X;
            mc.Y = parent.MC.Y;
            ShapeSelectionContour();
        }
        public double Radius
        {
            get { return bme; }
            set { bme = value; }
        }
        public override Visual GetShape()
        {
            using (DrawingContext dc = shapeVisual.RenderOpen())
            {
                // Recopies the centre on every draw so the highlight follows the parent.
                mc.X = parent.MC.X;
                mc.Y = parent.MC.Y;
                dc.DrawEllipse(GetSolidBrush(), null, MC, Radius, Radius);
            }
            return shapeVisual;
        }
        public override Visual GetContour()
        {
            throw new NotSupportedException();
        }
        public override void ShapeSelectionContour()
        {
            shapeVisual.Opacity = 0.3;
            color = Colors.Gray;
        }
        public override void GroupSelectionContour()
        {
            shapeVisual.Opacity = 0.6;
            color = Colors.Red;
        }
        public override Object Clone()
        {
            CircleContour newCircle = (CircleContour)this.MemberwiseClone();
            newCircle.shapeVisual = new DrawingVisual();
            // This still reads the old parent; Circle.Clone re-points parent and calls Init again.
            newCircle.Init();
            return newCircle;
        }

        public override void MoveDelta(double dx, double dy)
        {
            base.MoveDelta(dx, dy);
            // Init overwrites the centre with the parent's, so the contour ends up wherever the
            // parent is.
            Init();
        }
    }
}
