/*
 * Adds group-level tools on top of the cursor canvas. A typed index steps through the shapes of
 * the selected group; properties edited in a dialog are copied to the current shape; pins are
 * linked to cable ends; and pin grids are placed with a point dialog that can move them later.
 * index0 is the shape currently highlighted in the group and index1 the one just requested. grid
 * keeps the last Grid sent by the pin grid configuration dialog, and every new pin grid is built
 * from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreLinq;
using CanvasControls;
using VELRATOR.ModelModuleProject.ShapesModel;
using VELRATOR.ModelModuleProject.ElectronicModel;
using System.Windows.Ink;

using System.Windows;
using System.Windows.Input;
using VELRATOR.ModelModuleProject;
using System.Windows.Controls;
using System.Data;
using System.Windows.Media.Media3D;
namespace VELRATOR.GraphicsModuleProject.Wpf.CanvasControls.Groups
{
    public abstract class CanvasWithShapeConnections : CanvasWithShapeCursor2
    { 
        private Int32 index0;
        private Int32 index1;
        private Grid grid;

        public CanvasWithShapeConnections()
        {
            index0 = 0;
            index1 = 0;
            // Each group selection resets both indexes and announces the group's first shape.
            GroupSelectionEvent += CanvasWithShapeConnections_GroupSelectionEvent;
        }

        private void CanvasWithShapeConnections_GroupSelectionEvent(object sender, List<Shape> e)
        {
            index0 = 0;
            index1 = 0;
            NotifyOnShapeChange(this, SelectedGroup[index1]);
        }

        protected override void RefreshShapes()
        {
            try
            {
                base.RefreshShapes();
            }

            catch (Exception e)
            {

                System.Windows.MessageBox.Show(e.ToString());
            }

        }

        #region VerticalNavigation
        public override void IndexChanged(object sender,EventArgs e)
        {
            if (SelectedGroup == null)
            {
                System.Windows.MessageBox.Show("To preform this tasks shape must be selected");
            }
            else
            {
                string text = "";
                if (sender is TextBox) text = ((TextBox)sender).Text;
                index1 = Tool.GetInt32(text, 0);

                // The shape being left gets ShapeSelectionContour before the newly chosen one gets
                // GroupSelectionContour.
                SelectedGroup[index0].ShapeSelectionContour();

                // Runs while index0 still points at the old shape, so data the dialog returns
                // through ReciveShapeDataFromDialog during this call lands on the shape being
                // left.
                RequestShapeDataFromDialog(this, null);
                if ((index1 > SelectedGroup.Count-1) || (index1 == 0))
                {
                    NotifyOnGroupSelection(this, SelectedGroup);
                }
                SelectedGroup[index1].GroupSelectionContour();
                NotifyOnShapeChange(this, SelectedGroup[index1]);
                
                // From here on, the shape just shown becomes the one that later dialog data and
                // the next index change act on.
                index0 = index1;
                RefreshBackground();
                RefreshShapes();
            }
        }
        #endregion

        #region connections

        /// <summary>
        /// Gathers pins and cables from all groups (loose Shapes are ignored) and checks every pin
        /// against every cable. When the cable's mc point or P2 lies in the pin's rectangle, the
        /// pin's movePoint is set to MoveP1 or MoveP2 and the pin is registered on the cable. Both
        /// checks run; if one pin holds both ends, the P2 assignment happens last.
        /// </summary>
        public override void CalculateConnections(Object sender, EventArgs arg)
        {
            List<Pin> pins = new List<Pin>();
            List<Cable> cables = new List<Cable>();
            foreach (List<Shape> group in Groups)
			{
                pins.AddRange(group.OfType<Pin>());
                cables.AddRange(group.OfType<Cable>());
			}

            foreach (Pin pin in pins)
            {
                foreach (Cable cable in cables)
                {
                    if (pin.IsInRect(cable.mc))
                    {
                        pin.movePoint = cable.MoveP1;
                        cable.SetConnection(pin);
                    }
                    if (pin.IsInRect(cable.P2))
                    {
                        pin.movePoint = cable.MoveP2;
                        cable.SetConnection(pin);
                    }
                }
            }
        }

        public override void ReciveShapeDataFromDialog(object sender, Shape e)
        {
            Shape s;
            s = SelectedGroup[index0];
            // Only the style properties listed below are copied; geometry stays as it is. The two
            // shapes must both be one of the five listed types, or an exception is thrown.
            if (IsSameType<Rectangle>(s, e) || IsSameType<Circle>(s, e) || IsSameType<Line>(s, e)||IsSameType<Pin>(s, e) || IsSameType<Cable>(s, e))
            {
                s.function = e.function;
                s.color = e.color;
                s.filled = e.filled;
                s.context = e.context;
                s.flag = e.flag;
            }
            else
            {
                throw new Exception("Konflikt typów aghrrr");
            }
        }

        private Boolean IsSameType<T>(Shape s1,Shape s2)
        {
            // Instances of a subclass of T also count as T.
            if ((s1 is T) && (s2 is T)) return true;
            else return false;
        }

        public void InsertPinGrid_MouseDown(object sender, MouseButtonEventArgs arg)
        {
            PointDialogViewModel vm = ShowDialog();
            Point p = arg.GetPosition((IInputElement)sender);
            // Groups.Count is the index the new grid gets from the Add on the next line. P and P0
            // both start at the click point, so the first edit in the dialog is measured from it.
            vm.ReciveData(this, new Point0() {Index=Groups.Count,P=p,P0=p });
            Groups.Add(Pin.PinGrid(p,grid));
            
            RefreshBackground();
            RefreshShapes();
            // Each click opens its own dialog, bound to the index of its own grid.
            vm.RefreshData += vm_RefreshPointData;
        }

        public override void MenuInsertPinGrid(object sender, EventArgs arg)
        {
            try
            {
                if (ShapeOperation != Operation.InsertGrid)
                {
                    ShapeOperation = Operation.InsertGrid;
                    this.MouseMove -= this.Canvas_MouseMove;
                    this.MouseDown -= this.Canvas_MouseDown;
                    this.MouseLeftButtonDown -= this.SelectGroup_MouseLeftButtonDown;
                    this.MouseLeftButtonDown -= this.MoveGroup_MouseLeftButtonDown;
                    this.MouseLeftButtonDown -= this.SelectGroups_MouseLeftButtonDown;
                    this.MouseLeftButtonDown -= this.Select_MouseLeftButtonDown;
                    this.MouseDown += this.InsertPinGrid_MouseDown;
                }
                else
                {
                    // A second call while in InsertGrid only detaches the click handler, and
                    // ShapeOperation stays InsertGrid. A further call therefore detaches again,
                    // and the grid tool returns only after switching to another mode first.
                    this.MouseDown -= this.InsertPinGrid_MouseDown;
                }
            }
            catch (Exception e)
            {

                System.Windows.MessageBox.Show(e.ToString());
            }

        }

        public override void PinGridConfig(object sender, EventArgs arg)
        {
            PinGridDialog c = new PinGridDialog();
            PinGridDialogViewModel vm = new PinGridDialogViewModel(c);
            // The dialog is not modal; grid is replaced every time its view model raises
            // RefreshData.
            vm.RefreshData += vm_RefreshData;
            c.DataContext = vm;
            c.Show();
        }

        private void vm_RefreshData(object sender, Grid e)
        {
            this.grid = e;
        }

        private PointDialogViewModel ShowDialog()
        {
            PointDialog c = new PointDialog();
            PointDialogViewModel vm = new PointDialogViewModel();
            c.DataContext = vm;
            c.Show();
            return vm;
        }
        
        private void vm_RefreshPointData(object sender, Point0 e)
        {
                Point delta=new Point();
                // Example: with P0 at (100,100) and P at (120,90), the group shifts by (20,-10).
                // The dialog is sent back P=(120,90) and P0=(120,90), so the next edit is measured
                // from the new position.
                double x = e.P.X - e.P0.X;
                double y = e.P.Y - e.P0.Y;
                delta.X = e.P0.X+x;
                delta.Y = e.P0.Y+y;
                ((PointDialogViewModel)sender).ReciveData(this, new Point0() { Index = e.Index , P = delta , P0 = e.P});
                // e.Index is the position recorded when the grid was inserted, so the shapes moved
                // are whatever group now sits at that index in Groups.
                foreach (Shape shape in Groups[e.Index])
                {
                    shape.MoveDelta(x, y);
                }
            RefreshBackground();
            RefreshShapes();
        }

        #endregion
    }

}
