/*
 * Drives a drawing canvas through modes held in ShapeOperation: Insert, Select, SelectGroup,
 * MoveGroup and SelectGroups. Each Menu method switches mode by detaching the other modes' mouse
 * handlers and attaching its own. In Insert mode the cursor shape follows the mouse, and clicks
 * add shapes to Shapes; a line or cable takes two clicks. Groups are shape lists in Groups, built
 * from Shapes or merged from selected groups. Hit tests match the WPF visual under the mouse to a
 * shape's shapeVisual, and p0 keeps the last mouse point so drags move by deltas. After each
 * change RefreshBackground then RefreshShapes redraw, and exceptions are shown in a message box.
 */
using VELRATOR.ModelModuleProject.ShapesModel;
using VELRATOR.ModelModuleProject.ElectronicModel;
using System;
using System.Collections.Generic;
using System.Linq;
using MoreLinq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace CanvasControls
{
    public abstract class CanvasWithShapeCursor2 : CanvasWithSerializaton2 
    {
        /// <summary>
        /// Preview shape drawn at the mouse in Insert mode; derived canvases replace it.
        /// </summary>
        protected Shape ShapeCursor;
        /// <summary>
        /// Holds a Line or Cable waiting for its second click; otherwise it holds the last shape
        /// made.
        /// </summary>
        private Shape ActiveShape;
        /// <summary>
        /// Last mouse position of a drag, set by the hit tests and advanced on every move.
        /// </summary>
        private Point p0;
       
        public CanvasWithShapeCursor2()
            : base()
        {
            // A red circle is the default cursor until a derived class sets its own.
            ShapeCursor = new Circle();
            ShapeCursor.color = Colors.Red;
        }

        

        public override void CanvasCallbackConfig()
        {
            base.CanvasCallbackConfig();

            // MenuInsert does nothing when ShapeOperation already equals Insert, so the insert
            // handlers are only attached here if the mode was something else.
            MenuInsert(null, null);
        }

        #region Mouse callbacks

        public override void Canvas_MouseMove(object sender, MouseEventArgs args)
        {
            try
            {
                // Catching here shows the error to the user instead of letting it escape the WPF
                // event.
                CursorMouseMove(sender, args);
            }
            catch (Exception e)
            {
                
                System.Windows.MessageBox.Show(e.ToString());
            }
            
        }

        public override void Canvas_MouseDown(object sender, MouseButtonEventArgs arg)
        {
            try
            {
                CursorMouseDown(sender,arg);
            }
            catch (Exception e)
            {
                
                System.Windows.MessageBox.Show(e.ToString());
            }
            
        }
        #endregion Mouse callbacks


        #region cursor 
        private void CursorMouseMove(object sender, MouseEventArgs arg)
        {
            // Positions are taken relative to the sender element, the same frame that the hit
            // tests use.
            Point p = arg.GetPosition((IInputElement)sender);
            ShapeCursor.Move(p.X, p.Y);
            RefreshBackground();
            RefreshShapes();
        }

        private void CursorMouseDown(object sender, MouseButtonEventArgs arg)
        {
            Point p = arg.GetPosition((IInputElement)sender);
            // A line takes two clicks. The first creates it at p and, through the Add below, puts
            // it in Shapes. The second sets P2 on the line and on its contour, then clears
            // ActiveShape so nothing is added again. Example: click (10,10), then click (50,20),
            // and P2 becomes (50,20,0).
            if (ShapeType == ShapeType.Line)
            {
                if (ActiveShape is Line)
                {
                    (ActiveShape as Line).P2 = new Vector3D(p.X,p.Y,0);
                    (ActiveShape as Line).contour.P2 = new Vector3D(p.X, p.Y, 0);
                    ActiveShape = null;
                }
                else
                {
                    // Line and Cable get an empty string as their image argument; other shapes get
                    // Image.
                    ActiveShape = ShapeFactory.GetShape(ShapeType, UseContext, UseFunction,p, Color, Flag, Filled, Radius, SizeWidth, SizeHeight, "");
                }
            }
            else if (ShapeType == ShapeType.Cable)
            {
                if (ActiveShape is Cable)
                {
                    (ActiveShape as Cable).P2 = new Vector3D(p.X, p.Y, 0);
                    (ActiveShape as Cable).contour.P2 = new Vector3D(p.X, p.Y, 0);
                    ActiveShape = null;
                }
                else
                {
                    ActiveShape = ShapeFactory.GetShape(ShapeType, UseContext, UseFunction,p, Color, Flag, Filled, Radius, SizeWidth, SizeHeight, "");
                }
            }
            else
            {
                // Every click in this branch adds a new, separate shape.
                ActiveShape = ShapeFactory.GetShape(ShapeType, UseContext, UseFunction,p, Color, Flag, Filled, Radius, SizeWidth, SizeHeight, Image);
            }
            
            // ActiveShape is null only after a second line or cable click, so a finished line is
            // never added twice.
            if (ActiveShape != null) { this.Shapes.Add(ActiveShape); }
            RefreshBackground();
            RefreshShapes();
        }
        #endregion cursor

        #region Select operation

        /// <summary>
        /// The selection works as a toggle, not as press and hold. A click on a shape selects it
        /// and attaches Select_MouseMove, so the shape follows the mouse. The next left click
        /// anywhere drops the selection and stops the drag.
        /// </summary>
        public override void Select_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectedShape == null)
            {
                Boolean isHit = HitTest(sender, e);
                if (isHit)
                {
                    this.MouseMove += this.Select_MouseMove;
                }
            }
            else
            {
                SelectedShape = null;
                this.MouseMove -= this.Select_MouseMove;
            }

            RefreshBackground();
            RefreshShapes();
        }

        /// <summary>
        /// Searches only the loose Shapes list, not Groups; the first shape in list order whose
        /// visual was hit is selected. The cast assumes the topmost visual at the point is a
        /// DrawingVisual.
        /// </summary>
        private Boolean HitTest(object sender, MouseButtonEventArgs arg)
        {
            Point mousePos = arg.GetPosition((IInputElement)sender);
            HitTestResult hitResult = VisualTreeHelper.HitTest(this, mousePos);
            
            if (hitResult != null)
            {
                DrawingVisual hitVisual=(DrawingVisual)hitResult.VisualHit;
                if (Shapes.Count > 0)
                {
                    foreach (Shape shape in Shapes)
                    {
                        if (hitVisual == shape.shapeVisual)
                        {
                            SelectedShape = shape;
                            p0 = arg.GetPosition((IInputElement)sender);
                            CanvasSizeChanged(null, null);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        
        public override void Select_MouseMove(object sender, MouseEventArgs arg)
        {
            
            try
            {
                if (SelectedShape != null)
                {
                    Point p1 = arg.GetPosition((IInputElement)sender);
                    double x = p1.X - p0.X;
                    double y = p1.Y - p0.Y;
                    // Example: with p0 at (100,100) and the mouse at (105,98), the shape moves by
                    // (5,-2). p0 then becomes (105,98), so the next move is measured from there.
                    SelectedShape.MoveDelta(x, y);
                    RefreshBackground();
                    RefreshShapes();
                    p0 = p1;
                }
            }
            catch (Exception e)
            {
                 
                System.Windows.MessageBox.Show(e.ToString());
            }
        }
        #endregion Select operation

        #region move group operation

        public override void MoveGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectedGroup == null)
            {
                // Same toggle as Select, but the hit is resolved to a whole group through its
                // index in Groups.
                Boolean isHit = GroupHitTest(sender, e, i => { SelectedGroup = Groups[i]; });
                if (isHit)
                {
                    this.MouseMove += this.MoveGroup_MouseMove;
                }
            }
            else
            {
                SelectedGroup = null;
                this.MouseMove -= this.MoveGroup_MouseMove;
            }

            RefreshBackground();
            RefreshShapes();
        }

        public  void MoveGroup_MouseMove(object sender, MouseEventArgs arg)
        {
            try
            {
                if (SelectedGroup != null)
                {
                    Point p1 = arg.GetPosition((IInputElement)sender);
                    double x = p1.X - p0.X;
                    double y = p1.Y - p0.Y;
                    // Every shape of the group moves by the same delta, so the group keeps its
                    // layout.
                    foreach (Shape shape in SelectedGroup)
                    {
                        shape.MoveDelta(x, y);
                    }

                    
                    RefreshBackground();
                    RefreshShapes();
                    p0 = p1;
                }
            }
            catch (Exception e)
            {

                System.Windows.MessageBox.Show(e.ToString());
            }
        }


        #endregion

        #region select group operation
        public override void SelectGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectedGroup == null)
            {
                // Selects without attaching a move handler, and announces the group through
                // NotifyOnGroupSelection. A later click anywhere clears it again.
                Boolean isHit = GroupHitTest(sender, e,i => { 
                    SelectedGroup = Groups[i];
                    NotifyOnGroupSelection(this, SelectedGroup);
                });
            }
            else
            {
                SelectedGroup = null;
            }

            RefreshBackground();
            RefreshShapes();
        }

        public override void SelectGroups_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks only add groups, and a group already present is skipped. The list is cleared
            // by calling MenuSelectGroups again or by MenuAddGroupFromGroups.
            Boolean isHit = GroupHitTest(sender, e, i =>
                {
                    if (!SelectedGroups.Contains(Groups[i])) { 
                        SelectedGroups.Add(Groups[i]); 
                    }
                });
               
            RefreshBackground();
            RefreshShapes();
        }

        /// <summary>
        /// index counts groups in Groups order, so the callback receives the position of the first
        /// group holding the hit visual. p0 is set after the callback runs. Shapes that belong to
        /// no group are never matched.
        /// </summary>
        private Boolean GroupHitTest(object sender, MouseButtonEventArgs arg, Action<int> func)
        {
            Point mousePos = arg.GetPosition((IInputElement)sender);
            HitTestResult hitResult = VisualTreeHelper.HitTest(this, mousePos);

            if (hitResult != null)
            {
                DrawingVisual hitVisual = (DrawingVisual)hitResult.VisualHit;
                if (Groups.Count > 0)
                {
                    Int32 index=0;
                    foreach (List<Shape> shapes in Groups)
                    {
                        foreach(Shape shape in shapes){
                        if (hitVisual == shape.shapeVisual)
                        {
                            func(index);
                            p0 = arg.GetPosition((IInputElement)sender);
                            return true;
                        }}
                        index++;
                    }
                }
            }
            return false;
        }
        #endregion

        protected override void RefreshShapes()
        {
            try
            {
                // The base draws the shapes. The overlays added below depend on the mode, so a
                // selection stays highlighted only while its mode is active.
                base.RefreshShapes();

                if (ShapeOperation == Operation.Insert)
                {
                    Visuals.Add(ShapeCursor.GetShape());
                }
                
                if ((ShapeOperation == Operation.Select )&& SelectedShape != null)
                {
                    Visuals.Add(SelectedShape.GetContour());
                }
                
                if ((ShapeOperation == Operation.SelectGroup || ShapeOperation == Operation.MoveGroup) && SelectedGroup != null)
                {
                    foreach (Shape shape in SelectedGroup)
                    {
                        Visuals.Add(shape.GetContour());
                    }
                }

                if ((ShapeOperation == Operation.SelectGroups))
                {
                    foreach (List<Shape> shapes in SelectedGroups)
                    {
                        foreach (Shape shape in shapes)
                        {
                            Visuals.Add(shape.GetContour());
                        }
                    }
                }
                
            }

            catch (Exception e)
            {
                 
                System.Windows.MessageBox.Show(e.ToString());
            }

        }

        public override void MenuSelect(object sender, EventArgs arg)
        {
            try{
                // Removing a handler that is not attached does nothing in C# events, so every
                // other mode's handlers can be listed without checking.
                if (ShapeOperation != Operation.Select)
                {
                    ShapeOperation = Operation.Select;
                    this.MouseMove -= this.MoveGroup_MouseMove;
                    this.MouseMove -= this.Canvas_MouseMove;
                    this.MouseDown -= this.Canvas_MouseDown;
                    this.MouseLeftButtonDown -= this.SelectGroup_MouseLeftButtonDown;
                    this.MouseLeftButtonDown -= this.MoveGroup_MouseLeftButtonDown;
                    this.MouseLeftButtonDown -= this.SelectGroups_MouseLeftButtonDown;
                    this.MouseLeftButtonDown += this.Select_MouseLeftButtonDown;
                    RefreshBackground();
                    RefreshShapes();
                }
            }
            catch (Exception e)
            {
                 
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        public override void MenuInsert(object sender, EventArgs arg)
        {
            try
            {
                if (ShapeOperation != Operation.Insert)
                {
                    ShapeOperation = Operation.Insert;
                    this.MouseMove -= this.Select_MouseMove;
                    this.MouseMove -= this.MoveGroup_MouseMove;
                    this.MouseLeftButtonDown -= this.Select_MouseLeftButtonDown;
                    this.MouseLeftButtonDown -= this.SelectGroup_MouseLeftButtonDown;
                    this.MouseLeftButtonDown -= this.MoveGroup_MouseLeftButtonDown;
                    this.MouseLeftButtonDown -= this.SelectGroups_MouseLeftButtonDown;
                    this.MouseMove += this.Canvas_MouseMove;
                    this.MouseDown += this.Canvas_MouseDown;
                }
            }
            catch (Exception e)
            {
                 
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        public override void MenuAddGroupFromShapes(object sender, EventArgs arg)
        {
            try
            {
                if (ShapeOperation == Operation.Insert)
                {
                    // ToList copies the references into a new list, so clearing Shapes afterwards
                    // leaves the new group intact.
                    Groups.Add(Shapes.ToList());
                    Shapes.Clear();
                    System.Windows.MessageBox.Show("Group added");
                }
                else
                {
                    System.Windows.MessageBox.Show("Error, you must be in insert mode to do this !");
                }
            }
            catch (Exception e)
            {
                 
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        public override void MenuAddGroupFromGroups(object sender, EventArgs arg)
        {
            try
            {
                if (ShapeOperation == Operation.SelectGroups)
                {
                    List<Shape> shapeList = new List<Shape>();
                    
                    // Reverses SelectedGroups in place, so the merged list takes shapes from the
                    // last selected group first. SelectedGroups is cleared
                    // afterwards.
                    SelectedGroups.Reverse();
                    foreach (List<Shape> group in SelectedGroups)
                    {
                        shapeList.AddRange(group);
                        // Groups are removed by reference, and the merged list is appended at the
                        // end. Example: with Groups [A,B,C] and selected [A,C], the result is [B,
                        // C+A].
                        Groups.Remove(group);
                    }
                    Groups.Add(shapeList);
                    SelectedGroups.Clear();
                    System.Windows.MessageBox.Show("Group added");
                }
                else
                {
                    System.Windows.MessageBox.Show("Error, you must be in SelectGroups mode to do this !");
                }
            }
            catch (Exception e)
            {
                 
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        public override void MenuMoveGroup(object sender, EventArgs arg)
        {
            if (ShapeOperation != Operation.MoveGroup)
            {
                ShapeOperation = Operation.MoveGroup;
                this.MouseMove -= this.Select_MouseMove;
                this.MouseLeftButtonDown -= this.Select_MouseLeftButtonDown;
                this.MouseMove -= this.Canvas_MouseMove;
                this.MouseDown -= this.Canvas_MouseDown;
                this.MouseLeftButtonDown -= this.SelectGroup_MouseLeftButtonDown;
                this.MouseLeftButtonDown -= this.SelectGroups_MouseLeftButtonDown;
                // Clearing SelectedGroup and redrawing before attaching the handler removes any
                // highlight left from an earlier mode.
                SelectedGroup = null;
                RefreshBackground();
                RefreshShapes();
                this.MouseLeftButtonDown += this.MoveGroup_MouseLeftButtonDown;
            }
        }

        public override void MenuSelectGroup(object sender, EventArgs arg)
        {
            if (ShapeOperation != Operation.SelectGroup)
            {
                ShapeOperation = Operation.SelectGroup;
                this.MouseMove -= this.Select_MouseMove;
                this.MouseMove -= this.MoveGroup_MouseMove;
                this.MouseLeftButtonDown -= this.Select_MouseLeftButtonDown;
                this.MouseMove -= this.Canvas_MouseMove;
                this.MouseDown -= this.Canvas_MouseDown;
                this.MouseLeftButtonDown -= this.MoveGroup_MouseLeftButtonDown;
                this.MouseLeftButtonDown -= this.SelectGroups_MouseLeftButtonDown;
                this.MouseLeftButtonDown += this.SelectGroup_MouseLeftButtonDown;
            }
        }

        public override void MenuDuplicateGroup(object sender, EventArgs arg)
        {
            try
            {
                if (ShapeOperation == Operation.SelectGroup && SelectedGroup != null)
                {
                    List<Shape> copiedShapeList = new List<Shape>();
                    foreach (Shape shape in SelectedGroup)
                    {
                        // Each shape is copied with Clone. The copies are then offset by 260 in x
                        // and y so they do not sit on top of the original, and SelectedGroup still
                        // refers to the original.
                        copiedShapeList.Add((Shape)shape.Clone());
                    }
                    foreach (Shape shape in copiedShapeList)
                    {
                        shape.MoveDelta(260, 260);
                    }
                    Groups.Add(copiedShapeList);
                    RefreshBackground();
                    RefreshShapes();
                    System.Windows.MessageBox.Show("Group duplicated");
                }
                else
                {
                    System.Windows.MessageBox.Show("Error, you must be in group selection mode and select group to do this !");
                }
            }
            catch (Exception e)
            {
                 
                System.Windows.MessageBox.Show(e.ToString());
            }
           
        }

        public override void MenuSelectGroups(object sender, EventArgs arg)
        {
            // Calling this again while already in SelectGroups does not leave the mode; it empties
            // the current multi-selection.
            if (ShapeOperation != Operation.SelectGroups)
            {
                ShapeOperation = Operation.SelectGroups;
                this.MouseMove -= this.Select_MouseMove;
                this.MouseMove -= this.MoveGroup_MouseMove;
                this.MouseLeftButtonDown -= this.Select_MouseLeftButtonDown;
                this.MouseMove -= this.Canvas_MouseMove;
                this.MouseDown -= this.Canvas_MouseDown;
                this.MouseLeftButtonDown -= this.MoveGroup_MouseLeftButtonDown;
                this.MouseLeftButtonDown -= this.SelectGroup_MouseLeftButtonDown;
                this.MouseLeftButtonDown += this.SelectGroups_MouseLeftButtonDown;
            }
            else
            {
                SelectedGroups.Clear();
                RefreshBackground();
                RefreshShapes();
            }

        }

        /// <summary>
        /// Rebuilds Groups so that unselected groups keep their order and selected groups move to
        /// the end, in the order they were selected. Example: with Groups [A,B,C,D] and selected
        /// [C,A], the result is [B,D,C,A]. Selected groups no longer in Groups are ignored.
        /// </summary>
        public override void MenuMoveToFront(object sender, EventArgs arg)
        {
            List<Int32> selectInts = new List<Int32>();
            foreach (List<Shape> shapes in SelectedGroups)
            {
                if (Groups.Contains(shapes))
                { 
                    selectInts.Add(Groups.IndexOf(shapes));
                }
            }

            List<List<Shape>> gr = new List<List<Shape>>();
            foreach (List<Shape> shapes in Groups)
            {
                if (!selectInts.Contains(Groups.IndexOf(shapes)))
                {
                    gr.Add(shapes);
                }
            }
            foreach (Int32 ind in selectInts)
            {
                gr.Add(Groups[ind]);
                
            }
            Groups.Clear();
            foreach (List<Shape> shapes in gr)
            {
                
                    Groups.Add(shapes);
                
            }

            RefreshBackground();
            RefreshShapes();
        }
    }
}
