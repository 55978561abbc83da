/*
 * Shape is the base for drawable model shapes, holding color, fill, usage flags and a
 * DrawingVisual that subclasses render into via GetShape. Moves either set or offset the position,
 * and the Move2 variants also set a translate transform on the visual. Line adds an end point P2
 * and a LineContour tied back to it, and its MoveDelta shifts position, end point and contour
 * together. Clone gives each copy its own visual and a re-parented contour. Equality and hashing
 * compare the ToString text.
 */
using System;
using VELRATOR.ModelModuleProject.PointModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;

namespace VELRATOR.ModelModuleProject.ShapesModel
{
    /// <summary>
    /// XmlInclude lets XmlSerializer read and write these derived types wherever a Shape is
    /// declared.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(VELRATOR.ModelModuleProject.ElectronicModel.Pin))]
    [XmlInclude(typeof(VELRATOR.ModelModuleProject.ElectronicModel.Cable))]
    [XmlInclude(typeof(Rectangle))]
    [XmlInclude(typeof(Circle))]
    [XmlInclude(typeof(Line))]
    public abstract class Shape : PPoint, ICloneable
    {
        public Color color;
        public bool filled;

        public string flag;

        public UseContext context;
        public UseFunction function;

        /// <summary>
        /// The visual is not serialized; constructors and Clone create a fresh one.
        /// </summary>
        [XmlIgnore]
        public DrawingVisual shapeVisual;

        public string Image = "";

        public abstract Visual GetShape();
        public abstract Visual GetContour();

        public Shape()
            : this(new System.Windows.Point())
        {
        }

        /// <summary>
        /// Defaults are a filled red shape at (p.X, p.Y, 0) with zero velocity and mass 10.
        /// </summary>
        public Shape(System.Windows.Point p)
        {
            shapeVisual = new DrawingVisual();
            context = UseContext.Graphics;

            filled = true;
            color = Colors.Red;
            mc = new Vector3D(p.X, p.Y, 0);
            v = new Vector3D(0, 0, 0);
            mass = 10;
        }

        public virtual void Init()
        {
        }

        public virtual void Move(double x, double y)
        {
            mc.X = x;
            mc.Y = y;
        }

        /// <summary>
        /// Sets the visual's transform to the new absolute position, whereas Move only updates mc.
        /// </summary>
        public virtual void Move2(double x, double y)
        {
          mc.X = x;
          mc.Y = y;
          shapeVisual.Transform = new TranslateTransform(mc.X, mc.Y);
        }

        public virtual void MoveDelta(double dx, double dy)
        {
            mc.X += dx;
            mc.Y += dy;
        }

        public virtual void MoveDelta2(double dx, double dy)
        {
          mc.X += dx;
          mc.Y += dy;
          shapeVisual.Transform = new TranslateTransform(mc.X, mc.Y);
        }

        public virtual void GroupSelectionContour()
        {
        }

      public virtual void ShapeSelectionContour()
      {
      }

        protected SolidColorBrush GetSolidBrush()
        {
          return new SolidColorBrush(color);
        }

        protected ImageBrush GetImageBrush()
        {
          // The string is read as a relative or absolute URI; Rectangle.GetShape calls this only
          // when Image is not empty.
          ImageSource source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Image, UriKind.RelativeOrAbsolute));
          ImageBrush brush = new ImageBrush(source);
          return brush;
        }

        protected Pen GetSolidPen()
        {
            Pen pen = new Pen(GetSolidBrush(), 1);
            return pen;
        }

        protected Pen GetSolidPen(double thickness)
        {
            Pen pen = new Pen(GetSolidBrush(), thickness);
            return pen;
        }

        public override string ToString()
        {
            // The fields are run together with no separators, and this text is also what Equals
            // and GetHashCode compare.
            string s = "Color= " + color.ToString() + "MC= " + mc.ToString() +
                "V= " + v.ToString() + "Filled= " + filled.ToString();

            return s;
        }

        /// <summary>
        /// Hash and equality compare the ToString text, so shapes with the same color, position,
        /// velocity and fill count as equal.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj != null && ToString().Equals(obj.ToString());
        }

        public override object Clone()
        {
            // Shape.Clone copies fields memberwise and then replaces the visual so the copy does
            // not draw into the original's DrawingVisual.
            Shape s = (Shape)base.Clone();
            s.shapeVisual = new DrawingVisual();
            return s;
        }

    }

    public class Line : Shape, ICloneable
    {
        /// <summary>
        /// Pen thickness used when drawing the line.
        /// </summary>
        private const double thickness = 4d;

        [XmlIgnore]
        public LineContour contour;

        public Line()
            : this(new System.Windows.Point())
        {
        }

        public Line(System.Windows.Point p)
            : base(p)
        {
            // The contour keeps a reference to this line; GetContour, the selection methods and
            // MoveDelta forward to it.
            contour = new LineContour(this);
        }

        /// <summary>
        /// End point; the constructors never set it, so a new line ends at the origin until P2 is
        /// assigned.
        /// </summary>
        public Vector3D P2;
        private System.Windows.Point p2;
        public System.Windows.Point Point2
        {
          get
          {
            this.p2.X = this.P2.X;
            this.p2.Y = this.P2.Y;
            return this.p2;
          }
        }

        public override Visual GetShape()
        {
            using (DrawingContext dc = this.shapeVisual.RenderOpen())
            {
                // Draws from the 2D projection of MC to that of P2 with the current color; Z is
                // ignored.
                dc.DrawLine(GetSolidPen(thickness), this.MC, this.Point2);
            }
            return this.shapeVisual;
        }

        public override string ToString()
        {
            string s = base.ToString() + "P2= " + P2.ToString();
            return s;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj != null && ToString().Equals(obj.ToString());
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

        public override object Clone()
        {
            // MemberwiseClone would share the contour, so a cloned contour is pointed at the new
            // line and re-initialized; otherwise moving the copy would update the original's
            // contour.
            Line l = (Line)this.MemberwiseClone();
            l.shapeVisual = new DrawingVisual();
            l.contour = (LineContour)contour.Clone();
            l.contour.parent = l;
            l.contour.Init();
            return l;
        }

        /// <summary>
        /// Both endpoints move by the same delta, so length and direction stay the same; dx=5 takes
        /// MC (0,0) to (5,0) and P2 (10,0) to (15,0).
        /// </summary>
        public override void MoveDelta(double dx, double dy)
        {
            base.MoveDelta(dx, dy);

            P2.X += dx;
            P2.Y += dy;

            contour.MoveDelta(dx, dy);
        }

    }
}
