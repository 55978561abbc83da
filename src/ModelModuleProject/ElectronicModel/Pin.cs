/*
 * A pin is a small rectangle shape. Its MoveDelta shifts only its own position and then reports
 * the delta through the optional movePoint callback. MoveDeltaFromBase instead runs the Rectangle
 * move, which also shifts the contour. CreatePin makes unfilled black 10 by 10 pins, and PinGrid
 * lays out a grid of them column by column.
 */
using VELRATOR.GraphicsModuleProject.Wpf.CanvasControls.Groups;
using VELRATOR.ModelModuleProject.ShapesModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;
using System.Windows.Media;

namespace VELRATOR.ModelModuleProject.ElectronicModel
{
    public class Pin : Rectangle
    {
        [XmlIgnore]
        public Action<double, double> movePoint;

        public Pin() : this(new System.Windows.Point(), 0, 0)
        {
            
        }

        public Pin(System.Windows.Point p, double w, double h)
            : base(p, w, h)
        {
        }

        /// <summary>
        /// Unlike Rectangle.MoveDelta, this leaves the contour in place and forwards the delta to
        /// movePoint when one is set.
        /// </summary>
        public override void MoveDelta(double dx, double dy)
        {
            mc.X += dx;
            mc.Y += dy;
            if (movePoint != null)
            {
                movePoint(dx, dy);
            }
        }

        public void MoveDeltaFromBase(double dx, double dy)
        {
            base.MoveDelta(dx, dy);
        }

        public static Shape CreatePin(System.Windows.Point p)
        {
            // The initializer runs after the constructor, so mc, color, filled and Size here
            // replace the constructor's defaults.
            return new Pin
            {
                mc = new Vector3D(p.X, p.Y, 0),
                color = Colors.Black,
                filled = false,
                Size = new Size() { Width = 10, Height = 10 }
            };
        }

        public static List<Shape> PinGrid(System.Windows.Point p0, Grid g)
        {
            return PinGridStandard(ref p0, ref g);
        }

        /// <summary>
        /// Pitch is 10 plus Pause.X in both directions, and an extra Pause.Y gap is added after
        /// every third row; with Pause=(2,5), row 3 sits at p0.Y+3*12+5=41 and row 5 at 65. Zero
        /// Cols or Rows gives an empty list.
        /// </summary>
        static List<Shape> PinGridStandard(ref System.Windows.Point p0, ref Grid g)
        {
            System.Windows.Point p = new System.Windows.Point();
            List<Shape> list = new List<Shape>();

            int diff = 0;
            for (int i = 0; i < g.Cols; i++)
            {
                for (int j = 0; j < g.Rows; j++)
                {
                    if (j > 0 && j % 3 == 0)
                    {
                        diff++;
                    }
                    p.X = p0.X + i * (10 + g.Pause.X);
                    p.Y = p0.Y + j * (10 + g.Pause.X) + diff * g.Pause.Y;

                    list.Add(Pin.CreatePin(p));
                }
                // diff restarts for each column, so the row gaps line up across columns.
                diff = 0;
            }
            return list;
        }

    }
}
