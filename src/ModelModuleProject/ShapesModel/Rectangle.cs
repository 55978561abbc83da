/*
 * An axis-aligned box with its top-left corner at MC and the given Size. A cached Rect is
 * refreshed by Init and GetShape, and IsInRect hit-tests against it. Drawing uses the image when
 * one is set, otherwise a fill or an outline. Moves are mirrored onto the contour.
 */
using System;
using System.Linq;
using VELRATOR.ModelModuleProject.PointModel;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace VELRATOR.ModelModuleProject.ShapesModel
{
    public class Rectangle : Shape, ICloneable
    {        
        [XmlIgnore]
        RectangleContour contour;

        public Size Size;
        private Rect rect;

        public Rectangle() : this(new System.Windows.Point(), 0, 0)
        {
        }

      public Rectangle(System.Windows.Point p, double w, double h)
        : base(p)
      {
        Size = new Size(w, h);
        contour = new RectangleContour(this);
      }

        public override void Init()
        {
            // Brings the cached rect in line with MC and Size before the contour initializes.
            rect.Location = MC;
            rect.Size = this.Size;
            contour.Init();
        }

        public override Visual GetShape()
        {
            using (DrawingContext dc = shapeVisual.RenderOpen())
            {
              rect.Location = this.MC;
              rect.Size = this.Size;
              
              // A non-empty Image wins, then a solid fill when filled, else a 1-unit outline in
              // the current color.
              if (Image != "")
              {
                dc.DrawRectangle(this.GetImageBrush(), null, rect);
              }
              else if (this.filled)
              {
                dc.DrawRectangle(this.GetSolidBrush(), null, rect);
              }
              else 
              {
                dc.DrawRectangle(null, this.GetSolidPen(), rect);
              }
            }
            return shapeVisual;
        }

        public override string ToString()
        {    
            string s = base.ToString() + "Size= " + Size.ToString();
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

        public override void Move(double x, double y)
        {
            base.Move(x, y);
            contour.Move(x, y);
        }

        public override void Move2(double x, double y)
        {
          // Places the box so its bottom-right corner lands at (x, y); with a 10 by 10 size, (50,
          // 40) puts MC at (40, 30).
          base.Move2(x - Size.Width, y - Size.Height);
          contour.Move2(x - Size.Width, y - Size.Height);
        }

        public override object Clone()
        {
            Rectangle r = (Rectangle)base.Clone();
            r.shapeVisual = new DrawingVisual();
            // The cloned contour is re-parented to the copy and re-initialized so it follows the
            // copy rather than the original.
            r.contour = (RectangleContour)contour.Clone();
            r.contour.parent = r;
            r.contour.Init();
            return r;
        }

        public override void MoveDelta(double dx, double dy)
        {
            base.MoveDelta(dx, dy);
            // Keeps the contour in step; the cached rect is refreshed at the next Init or
            // GetShape.
            contour.MoveDelta(dx, dy);
        }

        public bool IsInRect(Vector3D w)
        {
            System.Windows.Point p = new System.Windows.Point(w.X, w.Y);

            // Tests against the cached rect, so it reflects the position at the last Init or
            // GetShape; Z is ignored and points on the edges count as inside.
            return rect.Contains(p);
        }

    }
}
