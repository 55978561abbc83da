/*
 * Abstract canvas that keeps shapes as a flat list plus a list of groups and turns them into
 * visuals. On load and on resize the base class refreshes first, then each group's visuals and the
 * loose shapes' visuals are appended to Visuals. Clear empties the visuals and both lists, then
 * redraws only the background. A mouse press while the left button is held is passed to GameInput.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using CanvasControls;
using VELRATOR.ModelModuleProject.ShapesModel;

namespace VELRATOR.GraphicsModuleProject.WPF.Controls.CanvasControls.Singles
{
    public abstract class CanvasForShapes2 : Basic2DCanvas2
    {
        protected List<Shape> Shapes;
        protected List<List<Shape>> Groups;

        public string Image = "";

        public CanvasForShapes2()
        {
            Groups = new List<List<Shape>>();
            Shapes = new List<Shape>();
            UseContext = UseContext.Graphics;
            ShapeType = ShapeType.Circle;
            Color = Colors.Green;
            Radius = 100;
            SizeWidth = 100;
            SizeHeight = 100;
            Filled = true;
        }

        private double radius;
        public double Radius
        {
            get => radius;
            set => radius = value;
        }

        private double sizeWidth;
        public double SizeWidth
        {
            get => sizeWidth;
            set => sizeWidth = value;
        }

        private double sizeHeight;
        public double SizeHeight
        {
            get => sizeHeight;
            set => sizeHeight = value;
        }

        private bool filled;
        public bool Filled
        {
            get => filled;
            set => filled = value;
        }

        private string flag;
        public string Flag
        {
            get => flag;
            set => flag = value;
        }

        /// <summary>
        /// Does nothing for this canvas.
        /// </summary>
        public override void CanvasCallbackConfig()
        {
        }

        public override void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            base.CanvasLoaded(sender, e);
            RefreshShapes();
        }

        /// <summary>
        /// Errors from the base resize or from rebuilding shapes appear in a message box and do not
        /// escape the WPF event handler.
        /// </summary>
        public override void CanvasSizeChanged(object sender, SizeChangedEventArgs args)
        {
            try
            {
                base.CanvasSizeChanged(sender, args);
                RefreshShapes();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

        }

        /// <summary>
        /// Groups are added before loose shapes: one group of two shapes plus one loose shape
        /// appends three visuals in that order.
        /// </summary>
        protected override void RefreshShapes()
        {
            base.RefreshShapes();

            foreach (List<Shape> list in Groups)
            {
                foreach (Shape s in list)
                {
                    Visual visual = s.GetShape();
                    Visuals.Add(visual);
                }
            }

            foreach (Shape s in Shapes)
            {
                Visual visual = s.GetShape();
                Visuals.Add(visual);
            }
        }

        /// <summary>
        /// Only the background is redrawn, because both shape lists are now empty.
        /// </summary>
        public override void Clear(object sender, RoutedEventArgs e)
        {
            Visuals.Clear();
            Shapes.Clear();
            Groups.Clear();
            base.RefreshBackground();
        }

        /// <summary>
        /// Presses while the left button is not held are ignored.
        /// </summary>
        public override void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                GameInput(sender, e);
            }
        }
    }
}
