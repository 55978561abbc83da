/*
 * Models a circle that draws itself into a WPF DrawingVisual and owns a CircleContour that serves
 * as its selection highlight. The contour copies the circle's radius and centre, so radius
 * changes, moves and clones all push updates into it. Equality and hashing both compare ToString
 * text.
 */
using System;
using System.Windows;
using System.Windows.Media;

using System.Xml.Serialization;

namespace VELRATOR.ModelModuleProject.ShapesModel
{
    public class Circle : Shape, ICloneable
    {
        double bmg = 0;
        public double Radius
        {
            get { return bmg; }
            // Re-syncs the contour on every radius change. During construction contour is still
            // null, and Init also resets the highlight to the single-selection look.
            set { bmg = value; if (contour != null) contour.Init(); }
        }
        [XmlIgnore]
        private CircleContour contour = null;
        public Circle() : this(new Point(), 0)
        {
            
        }
        public Circle(Point p, double radius) : base(p)
        {
            Radius = radius;
            // Created after Radius is set so that Init reads the final radius; for example, 5
            // gives a contour radius of 25.
            contour = new CircleContour(this);
        }
       
        public override Visual GetShape()
        {
            using (DrawingContext dc = shapeVisual.RenderOpen())
            {
                // An image takes priority over fill; otherwise an unfilled circle is drawn as an
                // outline only.
                if (Image != "")
                {
                    dc.DrawEllipse(GetImageBrush(), null, MC, Radius, Radius);

                }
                else if (filled)
                {
                    dc.DrawEllipse(GetSolidBrush(), null, MC, Radius, Radius);

                }
                else
                    dc.DrawEllipse(null, GetSolidPen(), MC, Radius, Radius);
            }
            return shapeVisual;
        }
        public override string ToString()
        {
            return base.ToString()+"Radius= "+Radius;
        }
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Any object with matching ToString text counts as equal, whatever its type.
            return obj != null && this.ToString().Equals(obj.ToString());
        }

        public override Visual GetContour()
        {
            return contour.GetShape();
        }
        public override void ShapeSelectionContour()
        {
            contour.ShapeSelectionContour();
        }

        public override void GroupSelectionContour()
        {
            contour.GroupSelectionContour();
        }
        public override Object Clone()
        {
            // The memberwise copy would share the visual and the contour, so both are replaced,
            // and the new contour is pointed back at the new circle.
            Circle newCircle = (Circle)MemberwiseClone();
            newCircle.shapeVisual = new DrawingVisual();
            newCircle.contour = (CircleContour)contour.Clone();
            newCircle.contour.parent = newCircle;
            newCircle.contour.Init();
            return newCircle;
        }

        public override void MoveDelta(double dx, double dy)
        {
            // Moves the circle first, because the contour's Init recopies the circle's centre.
            base.MoveDelta(dx, dy);
            contour.MoveDelta(dx, dy);
        }
    }
    }
