/*
 * Defines an abstract WPF element that draws itself from a VisualCollection of shape visuals and
 * holds a background rectangle and selection state for derived editors. The constructor creates
 * the visual list and a white background shape, then calls the overridable CanvasCallbackConfig
 * before the selection list is created. The loaded and size-changed handlers rebuild the visuals
 * through RefreshBackground. That call clears every visual and re-adds only the resized
 * background, so derived classes must draw their shapes again afterwards. Input, menu and dialog
 * handlers are empty virtual hooks, while the events reach subscribers through the Notify, Request
 * and GameInput methods.
 */
using VELRATOR.ModelModuleProject.ShapesModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using VELRATOR;
using VELRATOR.ModelModuleProject;


namespace CanvasControls
{

    /// <summary>
    /// Basic Canvas which represent group of shapes that can be rendered.
    /// </summary>
   
    public abstract class Basic2DCanvas2 : FrameworkElement
    {
        /// <summary>
        /// Only visuals in this list are shown, because VisualChildrenCount and GetVisualChild read
        /// it directly.
        /// </summary>
        public VisualCollection Visuals;
        /// <summary>
        /// Drawn as the first visual after each refresh; RefreshBackground and Render cast it to
        /// Rectangle to resize it.
        /// </summary>
        protected Shape Background;
        protected bool TestMode;
        protected bool BackgroundImage;

        public Basic2DCanvas2()
        {
            TestMode = false;
            BackgroundImage = false;
            // Passing this makes the canvas the visual parent of every visual added to the list.
            Visuals = new VisualCollection(this);
            // Stops shapes that extend past the element's bounds from drawing outside it.
            ClipToBounds = true;
            Background = ShapeFactory.GetShape(ShapeType.Rectangle, Colors.White, true, 100, 100, 100);
            if (BackgroundImage)
            {
                Background.Image = Tool.RemoveFromString(Environment.CurrentDirectory, "\\Visualisation\\bin\\x86\\Debug") + "\\VELRATOR\\GraphicsModuleProject\\Images\\stars.jpg";
            }
            // Virtual call from the constructor: an override runs before any derived constructor
            // body and before SelectedGroups below is assigned, so it must not rely on either.
            CanvasCallbackConfig();
            SelectedGroups = new List<List<Shape>>();
        }
        protected Shape SelectedShape;
        protected List<Shape> SelectedGroup;
        protected List<List<Shape>> SelectedGroups;

        public UseContext UseContext { get; set; }
        public UseFunction UseFunction { get; set; }
        public ShapeType ShapeType { get; set; }
        public Color Color { get; set; }
        public String ShapesPath { get; set; }
        public abstract void LoadAllGroups(object sender, RoutedEventArgs e);
        public abstract void SaveAllGroups(object sender, RoutedEventArgs e);
        public abstract void LoadGroups(object sender, RoutedEventArgs e);
        public abstract void SaveGroup(object sender, RoutedEventArgs e);
        public abstract void Clear(object sender, RoutedEventArgs e);
        public event EventHandler<List<Shape>> GroupSelectionEvent;
        public virtual void NotifyOnGroupSelection(object sender, List<Shape> e)
        {
            // The event is raised only when a handler is attached; with no subscribers the call
            // does nothing.
            if (this.GroupSelectionEvent != null) this.GroupSelectionEvent(sender, e);
        }

        public virtual void ReciveShapeDataFromDialog(object sender, Shape e)
        {
        }
        public event EventHandler<object> RequestShapeData;
        public void RequestShapeDataFromDialog(object sender, object e)
        {
            // Forwards a request for shape data to whoever subscribed, with the same null check as
            // the other raisers.
            if (this.RequestShapeData != null) this.RequestShapeData(sender, e);
        }
        public event EventHandler<Shape> NotifyOnShapeData;

        /// <summary>
        /// Notify form to change the shape
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void NotifyOnShapeChange(object sender, Shape e)
        {
            if (this.NotifyOnShapeData != null) this.NotifyOnShapeData(sender, e);
        }

        /// <summary>
        /// Context notify form to change selected context
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void NotifyCanvasOnContext(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Funtion notify form to change selected function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void NotifyCanvasOnFunction(object sender, EventArgs e)
        {
        }
        public virtual void NotifyCanvasShapeColor(object sender, EventArgs e)
        {
        }
        public virtual void NotifyCanvasRadiusWidth(object sender, EventArgs e)
        {
        }
        public virtual void NotifyCanvasHeight(object sender, EventArgs e)
        {
        }
        public virtual void CheckBoxChanged(object sender, EventArgs e) { }
        public virtual void SetImage(object sender, ImageEventArgs e)
        {
        }
        public virtual void SetBackgroundImage(object sender, ImageEventArgs e)
        {
        }
        public virtual void FlagChanged(object sender, EventArgs e)
        {
        }
        public virtual void IndexChanged(object sender, EventArgs e) { }

        public event EventHandler<MouseButtonEventArgs> HandleGameInput;

        public void GameInput(object sender, MouseButtonEventArgs e)
        {
            // Passes mouse clicks on to game logic only if a handler is attached.
            if (HandleGameInput != null)  HandleGameInput(sender, e);
        }

        public virtual void Canvas_MouseDown(object sender, MouseButtonEventArgs e) { }
        public virtual void Canvas_MouseMove(object sender, MouseEventArgs args) { }
        public virtual void Select_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) { }
        public virtual void MoveGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) { }
        public virtual void SelectGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) { }
        public virtual void SelectGroups_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) { }
        public virtual void Select_MouseMove(object sender, MouseEventArgs e) { }
        protected Operation ShapeOperation { get; set; }

        /// <summary>
        /// Configure the Canvas events.
        /// </summary>
        public virtual void CanvasCallbackConfig()
        {
            // Resets the current operation so no shape action is in progress after construction.
            ShapeOperation = Operation.None;


        }

        public virtual void MenuInsert(object sender, EventArgs arg) { }
        public virtual void MenuInsertPinGrid(object sender, EventArgs arg) { }
        public virtual void MenuSelect(object sender, EventArgs arg) { }
        public virtual void MenuAddGroupFromShapes(object sender, EventArgs arg) { }
        public virtual void MenuAddGroupFromGroups(object sender, EventArgs arg) { }
        public virtual void MenuMoveGroup(object sender, EventArgs arg) { }
        public virtual void MenuSelectGroup(object sender, EventArgs arg) { }
        public virtual void MenuDuplicateGroup(object sender, EventArgs arg) { }
        public virtual void MenuSelectGroups(object sender, EventArgs arg) { }
        public virtual void MenuMoveToFront(object sender, EventArgs arg) { }
        public virtual void CalculateConnections(object sender, EventArgs arg) { }
        public virtual void PinGridConfig(object sender, EventArgs arg) { }

        public virtual void TestModeMethod()
        {
            // Adds a red circle of radius 200 centred at (200,200) on top of whatever Visuals
            // already holds.
            Circle c = new Circle(new Point(200, 200), 200);
            c.color = Colors.Red;
            Visuals.Add(c.GetShape());
        }


        protected virtual void RefreshBackground()
        {
            try
            {
                // Clearing first drops every shape visual, so only the background is shown until
                // shapes are added again.
                Visuals.Clear();
                ((Rectangle)Background).Size = new Size(Width, Height);
                Visual g = Background.GetShape();
                Visuals.Add(g);
            }
            catch (Exception e)
            {
                // Any failure, including a Background that is not a Rectangle, appears in a
                // message box instead of reaching the caller.
                MessageBox.Show(e.ToString());
            }
        }
        protected virtual void RefreshShapes()
        {
        }

        /// <summary>
        /// Canvas has been loaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            // Redraws the background first so test visuals land above it.
            RefreshBackground();
            if (TestMode)
            {
                TestModeMethod();
            }
        }
        /// <summary>
        /// Canvas size has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void CanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resizing repeats the load steps, so shapes drawn earlier are gone until a derived
            // class redraws them.
            RefreshBackground();
            if (TestMode)
            {
                TestModeMethod();
            }
        }

        public virtual void Render(List<List<Shape>> data) { }



        protected override int VisualChildrenCount
        {
            // WPF reads this count and GetVisualChild to walk the element's children for layout,
            // rendering and hit testing.
            get { return Visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            // Indexes outside 0 to Count-1 throw rather than returning null.
            if (index < 0 || index >= Visuals.Count)
            {
                throw new ArgumentOutOfRangeException();
            }
            return Visuals[index];
        }
    }
}
