/*
 * Draws a translucent filled rectangle a little larger than a parent Rectangle and serves as its
 * selection highlight. Init and GetShape both rebuild the rect from the parent: the origin sits 10
 * up and left of parent.MC, and each side grows by thickness. For example, a parent at (50,30)
 * sized 100x40 gives a rect at (40,20) sized 120x60, a 10-unit margin on every side. The selection
 * state is gray at 0.5 opacity or red at 0.3 opacity. Clone gives the copy its own DrawingVisual.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace VELRATOR.ModelModuleProject.ShapesModel
{
    public class RectangleContour : Shape, ICloneable
    {
        /// <summary>
        /// Total growth per dimension; half of it matches the fixed 10 offset on X and Y, so the
        /// margin is even on all four sides.
        /// </summary>
        const double thickness = 20;

        Rect rect;
        public Rectangle parent;
        private Size bmf;

        public RectangleContour(Rectangle parent)
        {
            this.parent = parent;
            rect = new Rect();
            color = Colors.Gray;
            Init();
        }

        #region METODI PUBBLICI

        public override void Init()
        {
            Size size = parent.Size;
            size.Height += thickness;
            size.Width += thickness;
            Size = size;
            // Position comes from the parent's MC, not from this contour's own mc.
            rect.X = parent.MC.X - 10;
            rect.Y = parent.MC.Y - 10;
            rect.Size = size;
            ShapeSelectionContour();
        }

        /// <summary>
        /// Enlarged size (parent size plus thickness), set by Init; GetShape recomputes rect from
        /// the parent instead of reading this value.
        /// </summary>
        public Size Size { get { return bmf; } set { bmf = value; } }

        public override Visual GetShape()
        {
            using (DrawingContext drawingContext = shapeVisual.RenderOpen())
            {
                // Recompute from the parent on each draw, so a moved or resized parent is
                // highlighted correctly.
                rect.X = parent.MC.X - 10;
                rect.Y = parent.MC.Y - 10;
                rect.Height = parent.Size.Height + thickness;
                rect.Width = parent.Size.Width + thickness;
                // No pen is passed, so the brush fill has no outline stroke.
                drawingContext.DrawRectangle(GetSolidBrush(), null, rect);
            }

            return shapeVisual;
        }

        public override Visual GetContour()
        {
            throw new NotImplementedException();
        }

        public override void ShapeSelectionContour()
        {
            shapeVisual.Opacity = 0.5;
            color = System.Windows.Media.Colors.Gray;
        }

        public override void GroupSelectionContour()
        {
            shapeVisual.Opacity = 0.3;
            color = System.Windows.Media.Colors.Red;
        }

        #endregion METODI PUBBLICI

        #region copy, clone

        /// <summary>
        /// Copia superficiale
        /// </summary>
        public override object Clone()
        {
            RectangleContour shape = (RectangleContour)this.MemberwiseClone();
            // Without a new DrawingVisual, the clone and the original would render into the same
            // visual.
            shape.shapeVisual = new System.Windows.Media.DrawingVisual();
            shape.Init();

            return shape;
        }

        #endregion copy, clone

        #region FriendMethods
        public override void MoveDelta(double dx, double dy)
        {
            base.MoveDelta(dx, dy);

            // Init rebuilds rect from the parent, so the drawn position follows parent.MC rather
            // than the delta applied to this contour.
            Init();
        }
        #endregion FriendMethods

    }

}
