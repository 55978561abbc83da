/*
 * Draws a thick, translucent band along a parent Line and serves as that line's selection outline.
 * Init and every GetShape call copy the parent's start point (MC) and end point (P2), so the band
 * is drawn where the parent is at that moment. ShapeSelectionContour and GroupSelectionContour
 * switch the state between gray at 0.2 opacity and red at 0.3 opacity. Clone gives the copy its
 * own DrawingVisual while keeping the same parent.
 */
using VELRATOR.ModelModuleProject.ElectronicModel;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace VELRATOR.ModelModuleProject.ShapesModel
{

    public class LineContour : Shape, ICloneable
    {
        /// <summary>
        /// Pen width of the band, passed to GetSolidPen when drawing.
        /// </summary>
        const double thickness = 14;

        public Line parent;
        /// <summary>
        /// End point of the band; only its X and Y are used, through Point2.
        /// </summary>
        public Vector3D P2;

        public LineContour(Line parent) : base()
        {
            this.parent = parent;
            Init();
        }

        #region METODI PUBBLICI

        public void Init()
        {
            color = System.Windows.Media.Colors.Gray;
            // Start and end are taken from the parent, not kept independently, so any earlier
            // value of mc or P2 is overwritten here.
            mc.X = parent.MC.X;
            mc.Y = parent.MC.Y;
            P2 = parent.P2;
            ShapeSelectionContour();
        }

        public System.Windows.Point Point2
        {
            get { return new Point(P2.X, P2.Y); }
        }

        public override Visual GetShape()
        {
            // Re-sync with the parent before drawing, so a parent that moved since Init is
            // outlined at its current position.
            mc.X = parent.MC.X;
            mc.Y = parent.MC.Y;
            P2 = parent.P2;

            // RenderOpen replaces the visual's previous content, so each call redraws the band
            // from scratch instead of adding to it.
            using (DrawingContext drawingContext = shapeVisual.RenderOpen())
            {
                drawingContext.DrawLine(GetSolidPen(thickness), MC, Point2);
            }

            return shapeVisual;
        }

        public override Visual GetContour()
        {
            throw new NotImplementedException();
        }

        public override void ShapeSelectionContour()
        {
            // Opacity applies to the whole visual; the color takes effect the next time GetShape
            // builds the pen.
            shapeVisual.Opacity = 0.2;
            color = Colors.Gray;
        }

        public override void GroupSelectionContour()
        {
            shapeVisual.Opacity = 0.3;
            color = Colors.Red;
        }

        #endregion METODI PUBBLICI

        #region copy, clone

        /// <summary>
        /// Copia superficiale
        /// </summary>
        public override object Clone()
        {
            LineContour shape = (LineContour)this.MemberwiseClone();
            // MemberwiseClone would leave both objects sharing one shapeVisual; a new
            // DrawingVisual keeps the copy's drawing separate, and Init re-syncs it with the
            // shared parent.
            shape.shapeVisual = new DrawingVisual();
            shape.Init();

            return shape;
        }

        #endregion copy, clone

        #region FriendMethods
        public override void MoveDelta(double dx, double dy)
        {
            base.MoveDelta(dx, dy);

            // in questo modo setto il Vector3D P2 del nuovo spostamento
            P2.X += dx;
            P2.Y += dy;
            
            // Init re-reads MC and P2 from the parent, so after this call the contour sits
            // wherever the parent is.
            Init();
        }
        #endregion FriendMethods
    }
}
