/*
 * Adds interactive insertion and selection to the canvas through two modes that swap the mouse
 * handlers. In insert mode a cursor shape follows the mouse, and each click creates a shape from
 * the current settings. Lines take two clicks, one for the start point and one for the end point.
 * In select mode a left click hit-tests the drawn visuals to pick a shape. Mouse moves then drag
 * that shape until the next click releases it. After moves and clicks the visuals are rebuilt from
 * the background, the stored shapes, and the cursor or selection contour.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VELRATOR.ModelModuleProject.ShapesModel;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;

namespace CanvasControls
{
	public abstract class CanvasWithShapeCursor : CanvasWithSerializaton
	{
		protected Shape ShapeCursor;
		/// <summary>
		/// Holds a line between its first and second click. For other shape types it only refers to
		/// the shape just added.
		/// </summary>
		private Shape ActiveShape = null;  // Shape under insertion
		/// <summary>
		/// Last mouse position during a drag. It is updated after every move, so each MoveDelta
		/// applies only the step since the previous event.
		/// </summary>
		private Point p0;  // Delta start store

		public CanvasWithShapeCursor()
		{
			ShapeCursor = new Circle();
			ShapeCursor.color = System.Windows.Media.Colors.Red;
		}

		public override void CanvasCallbackConfig()
		{
			MenuInsert(null, null);
		}

		public override void Canvas_MouseMove(System.Object sender, System.Windows.Input.MouseEventArgs args)
		{
			try
			{
				CursorMouseMove(sender, args);
			}
			catch (Exception e)
			{
				System.Windows.MessageBox.Show(e.ToString());
			}
		}

		public override void Canvas_MouseDown(System.Object sender, System.Windows.Input.MouseButtonEventArgs arg)
		{
			try
			{
                CursorMouseDown(sender, arg);
			}
			catch (Exception e)
			{
				System.Windows.MessageBox.Show(e.ToString());
			}
		}

		private void CursorMouseMove(System.Object sender, System.Windows.Input.MouseEventArgs arg)
		{
			// Get Cursor Position
			Point p = arg.GetPosition(sender as UIElement);

			ShapeCursor.Move(p.X, p.Y);
			// Clearing first keeps only one copy of the cursor visual. The background is added
			// before the shapes and cursor.
			Visuals.Clear();
            RefreshBackground();
			RefreshShapes();
		}

		private void CursorMouseDown(System.Object sender, System.Windows.Input.MouseButtonEventArgs arg)
		{
			// Get Cursor Position
			Point p = arg.GetPosition(sender as UIElement);

			// Insert a Line
			if (this.ShapeType == ShapeType.Line)
			{
				// Insert End point
				if (ActiveShape is Line)
				{
					(this.ActiveShape as Line).P2 = new System.Windows.Media.Media3D.Vector3D(p.X, p.Y, 0);
					(this.ActiveShape as Line).contour.P2 = new System.Windows.Media.Media3D.Vector3D(p.X, p.Y, 0);
					// Clearing ActiveShape makes the next click start a new line. The finished
					// line is not added again, because the null check below skips it.
					ActiveShape = null;
				}
				//Insert Start point
				else
				{
					// The first click creates the line and adds it to Shapes at once. The second
					// click then edits the same object in place.
					ActiveShape = ShapeFactory.GetShape(
						ShapeType, this.UseContext, p,
						Color, this.Flag, Filled,
						Radius, SizeWidth, SizeHeight, "");
				}
			}
			// Insert any other shape
			else
			{
				ActiveShape = ShapeFactory.GetShape(
				ShapeType, this.UseContext, p,
				Color, this.Flag, Filled,
				Radius, SizeWidth, SizeHeight, this.Image);
			}

			if (ActiveShape != null)
			{
				Shapes.Add(ActiveShape);
			}

			CanvasSizeChanged(null, null);
		}

		public override void Selection_MouseLeftButtonDown(System.Object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Selection toggles: a click picks up the shape under the mouse, mouse moves drag it,
			// and the next click releases it and detaches the drag handler.
			if (SelectedShape == null)
			{
				if (HitTest(sender, e))  // if some shape is selected, them prepare event handler for move feature
				{
					MouseMove += Selection_MouseMove;
				}
			}
			else
			{
				SelectedShape = null;
				MouseMove -= Selection_MouseMove;
			}
		}

		private bool HitTest(System.Object sender, System.Windows.Input.MouseButtonEventArgs arg)
		{
			Point p = arg.GetPosition(sender as UIElement);
			HitTestResult hit = VisualTreeHelper.HitTest(this, p);   // Hitted Visual
			if (hit != null)
			{
				DrawingVisual result = hit.VisualHit as DrawingVisual; // Hitted Graphic

				if (Shapes.Count > 0)
				{
					foreach (Shape shape in Shapes)
					{
						// Only a shape whose own visual was hit is selected, and the first match
						// in Shapes wins.
						if (result == shape.shapeVisual)  // Filled shape
						{
							SelectedShape = shape;
							p0 = arg.GetPosition(sender as UIElement);  // Store Click for Move feature
							CanvasSizeChanged(null, null);
							return true;
						}
					}
				}
			}
			return false;
		}

		public override void Selection_MouseMove(System.Object sender, System.Windows.Input.MouseEventArgs arg)
		{
			try
			{
				if (SelectedShape != null)
				{
					Point p1 = arg.GetPosition(sender as UIElement);
					double dx = p1.X - p0.X;
					double dy = p1.Y - p0.Y;
					SelectedShape.MoveDelta(dx, dy);
					Visuals.Clear();
                    RefreshBackground();
					RefreshShapes();
					p0 = p1;  // After Move feature, p0 is p1 
				}
			}
			catch (Exception e)
			{
				System.Windows.MessageBox.Show(e.ToString());
			}
		}

		protected override void RefreshShapes()
		{
			base.RefreshShapes();

            
            // Add Shape Visual cursor
            if (ShapeOperation == Operation.Insert)
            {
                Visuals.Add(ShapeCursor.GetShape());
            }

			// Add Selected Shape Visual contour
			if (ShapeOperation == Operation.Select && SelectedShape != null)
			{
				Visuals.Add(SelectedShape.GetContour());
			}
		}

		public override void MenuSelect(System.Object sender, EventArgs arg)
		{
			try
			{
				ShapeOperation = Operation.Select;
				this.MouseMove -= Canvas_MouseMove;
				this.MouseDown -= Canvas_MouseDown;
				// Selection_MouseMove is not attached here. It is attached only after a hit test
				// succeeds.
				this.MouseLeftButtonDown += Selection_MouseLeftButtonDown;

				CanvasSizeChanged(null, null);
			}
			catch (Exception e)
			{
				System.Windows.MessageBox.Show(e.ToString());
			}
		}

		public override void MenuInsert(System.Object sender, EventArgs arg)
		{
			try
			{
				ShapeOperation = Operation.Insert;
				// Entering insert mode drops any selection and detaches the drag handler, so mouse
				// moves no longer drag a shape.
				SelectedShape = null;
				this.MouseMove -= Selection_MouseMove;

				// These handlers are removed before being added, so repeated calls to MenuInsert
				// attach only one copy of them.
				this.MouseMove -= Canvas_MouseMove;
				this.MouseDown -= Canvas_MouseDown;
				this.MouseMove += Canvas_MouseMove;
				this.MouseDown += Canvas_MouseDown;
				this.MouseLeftButtonDown -= Selection_MouseLeftButtonDown;
			}
			catch (Exception e)
			{
				System.Windows.MessageBox.Show(e.ToString());
			}
		}
	}
}
