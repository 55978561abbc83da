/*
 * Holds a list of model shapes and redraws them onto the canvas's Visuals each time the canvas
 * loads or changes size, always after the base class's own refresh. A press with the left mouse
 * button held is routed to GameInput. Clear empties both the visuals and the shape list, then
 * repaints only the background. Test mode appends one circle to the list, which is drawn on the
 * next shape refresh.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using ModelModuleProject = VELRATOR.ModelModuleProject;

namespace CanvasControls
{
    public abstract class CanvasForShapes : Basic2DCanvas
    {
        #region FIELDS

        /// <summary>
        /// Source for every redraw: RefreshShapes adds one drawing per entry, so shapes added here
        /// appear only after the next refresh.
        /// </summary>
        protected List<ModelModuleProject.ShapesModel.Shape> Shapes;
       
        private double _radius;
        
        private double _sizeWidth;
        
        private double _sizeHeight;
        
        private bool _filled;

        private string _flag;

        public string Image = "";

        #endregion

        #region PROPERTIES

        public double Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        public double SizeWidth
        {
            get { return _sizeWidth; }
            set { _sizeWidth = value; }
        }

        public double SizeHeight
        {
            get { return _sizeHeight; }
            set { _sizeHeight = value; }
        }

        public bool Filled
        {
            get { return _filled; }
            set { _filled = value; }
        }

        public string Flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        #endregion

        public CanvasForShapes()
        {
            // The starting settings are a filled green circle with radius, width and height of
            // 100, used in the graphics context.
            Shapes = new List<ModelModuleProject.ShapesModel.Shape>();
            UseContext = ModelModuleProject.ShapesModel.UseContext.Graphics;
            ShapeType = ModelModuleProject.ShapesModel.ShapeType.Circle;
            Color = Colors.Green;
            Radius = 100;
            SizeWidth = 100;
            SizeHeight = 100;
            Filled = true;
        } 
        
        #region CALLBACKS

        /// <inheritdoc />
        public override void CanvasCallbackConfig()
        {
            // Only MouseDown is subscribed here.
            this.MouseDown += Canvas_MouseDown;
        }

        /// <inheritdoc />
        public override void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            base.CanvasLoaded(sender, e);
            // The base load handler runs first, then the stored shapes are drawn.
            RefreshShapes();
        }

        /// <inheritdoc />
        public override void CanvasSizeChanged(object sender, SizeChangedEventArgs args)
        {
            try
            {
                // Any exception from the base resize or from the redraw is shown in a message box
                // and not rethrown.
                base.CanvasSizeChanged(sender, args);
                // Refreshing the current shape
                RefreshShapes();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        /// <inheritdoc />
        protected override void RefreshShapes()
        {
            // The base refresh runs first, so the shape drawings are added after anything it
            // places in Visuals.
            base.RefreshShapes();

            foreach (var shape in Shapes)
            {
                var drawing = shape.GetShape();
                Visuals.Add(drawing);
            }
        }

        /// <inheritdoc />
        public override void Clear(object sender, RoutedEventArgs e)
        {
            Visuals.Clear();
            // The list must be emptied as well; otherwise the next refresh would redraw the old
            // shapes.
            Shapes.Clear();
            base.RefreshBackground();
        }

        /// <inheritdoc />
        public override void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // This tests the current left-button state, so any press made while the left button is
            // held also reaches GameInput.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                GameInput(sender, e);
            }
        }

        /// <inheritdoc />
        public override void TestModeMethod()
        {
            base.TestModeMethod();

            // The circle is built from the point (400,400) and the value 200.
            ModelModuleProject.ShapesModel.Circle newCirc = new ModelModuleProject.ShapesModel.Circle(new System.Windows.Point(400,400), 200);
            newCirc.color = Colors.AliceBlue;
            Shapes.Add(newCirc);
        }
        #endregion
    }
}
