/*
 * Provides the common base for the drawing canvases: an element whose only visual children are the
 * entries of Visuals, reported to layout and rendering through the VisualChildrenCount and
 * GetVisualChild overrides. The constructor builds a white Rectangle background and then calls the
 * overridable CanvasCallbackConfig. On Loaded and SizeChanged the background is redrawn at the
 * element's current size, which also empties Visuals. Most input, menu and render hooks are empty
 * virtual methods for subclasses to fill, and subclasses must supply Load, Clear and Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using VELRATOR;
using VELRATOR.ServicesModuleProject.Serialization;
using VELRATOR.ModelModuleProject.ShapesModel;
using System.Collections.Concurrent;

namespace CanvasControls
{
	public abstract class Basic2DCanvas : FrameworkElement
	{
		/// <summary>
		/// Holds every visual the canvas shows. After each RefreshBackground the background is item
		/// 0, and anything added before the refresh is discarded.
		/// </summary>
		public VisualCollection Visuals;
		protected Shape Background;
		protected bool TestMode;
		protected bool BackgroundImage;
		private Shape _selectedShape;
		private UseContext _usecontext;
		private ShapeType _shapeType;
		private Color _color;
		private string _shapesPath;

		public abstract void Load(object sender, RoutedEventArgs e);
		public abstract void Clear(object sender, RoutedEventArgs e);
		public abstract void Save(object sender, RoutedEventArgs e);
		public Basic2DCanvas()
		{
			TestMode = false;
			BackgroundImage = false;
			Visuals = new VisualCollection(this);
			ClipToBounds = true;
			// RefreshBackground later casts this to Rectangle and sets its Size from Width and
			// Height, so it must stay a Rectangle.
			Background = ShapeFactory.GetShape(ShapeType.Rectangle, Colors.White, true, 100, 100, 100);
			if (BackgroundImage == true)
			{
				string ImageSource = Tool.RemoveFromString(Environment.CurrentDirectory, @"\Visualisation\bin\x86\Debug") + @"\VELRATOR\GraphicsModuleProject\Images\stars.jpg";
				Background.Image = ImageSource;
			}

			// Because this call is virtual, a derived override runs before the derived
			// constructor's own body, so it can rely only on field initialisers and state set in
			// this base constructor.
			CanvasCallbackConfig();
		}
		protected Shape SelectedShape { get => _selectedShape; set => _selectedShape = value; }
		public UseContext UseContext { get => _usecontext; set => _usecontext = value; }
		public ShapeType ShapeType { get => _shapeType; set => _shapeType = value; }
		public Color Color { get => _color; set => _color = value; }
		public string ShapesPath { get => _shapesPath; set => _shapesPath = value; }

		public event EventHandler<MouseButtonEventArgs> HandleGameInput;

		public void GameInput(object sender, MouseButtonEventArgs e)
		{
			// Forwards mouse input to any subscribers; if none are attached, the call does
			// nothing.
			if (HandleGameInput != null)
				HandleGameInput(sender, e);
		}

		public virtual void CanvasLoaded(object sender, RoutedEventArgs e)
		{
			// Redrawing the background clears Visuals, so the test circle is added afterwards and
			// draws on top of it.
			RefreshBackground();
			if (TestMode)
			{
				TestModeMethod();
			}
		}
		public virtual void CanvasSizeChanged(object sender, SizeChangedEventArgs e)
		{
			RefreshBackground();
			if (TestMode)
			{
				TestModeMethod();
			}
		}
		public virtual void NotifyCanvasOnContext(object sender, EventArgs e) { }
		public virtual void NotifyCanvasShapeColor(object sender, EventArgs e) {}
		public virtual void NotifyCanvasRadiusWidth( object sender, EventArgs e) { }
		public virtual void NotifyCanvasHeight( object sender, EventArgs e) { }
		public virtual void CheckBoxChanged(object sender, EventArgs e) { }
		public virtual void SetImage(object sender, ImageEventArgs e) { }
		public virtual void SetBackgroundImage(object sender, ImageEventArgs e) { }
		public virtual void FlagChanged(object sender, EventArgs e) { }
		public virtual void Render(List<Shape> data) { }

		public virtual void Render(BlockingCollection<Shape> data) {}


		public virtual void Canvas_MouseDown(object sender, MouseButtonEventArgs e) { }
		public virtual void Canvas_MouseMove(object sender, MouseEventArgs args) { }
		public virtual void Selection_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) { }
		public virtual void Selection_MouseMove(object sender, MouseEventArgs e) { }

		protected Operation ShapeOperation { get; set; }
		public virtual void CanvasCallbackConfig() 
		{
			ShapeOperation = Operation.None;
		}
		public virtual void MenuInsert(object sender, EventArgs arg) {}
		public virtual void MenuSelect(object sender, EventArgs arg) {}
		public virtual void TestModeMethod()
		{
			Circle testCircle = new Circle(new System.Windows.Point(200, 200), 200);
			testCircle.color = Colors.Red;
			Visuals.Add(testCircle.GetShape());
		}
		protected virtual void RefreshBackground()
		{
			try
			{
				// Clearing first keeps a single background, but it also drops any shape visuals,
				// so the caller must add them again.
				Visuals.Clear();

				((Rectangle)Background).Size = new Size(Width, Height);
				Visual background = Background.GetShape();
				Visuals.Add(background);
			}
			catch(Exception e)
			{
				MessageBox.Show(e.ToString());
			}
		}

		protected virtual void RefreshShapes() { }

		protected override int VisualChildrenCount
		{
			get
			{
				return Visuals.Count;
			}
		}

		protected override Visual GetVisualChild(int index)
		{
			// Valid indices run from 0 to Visuals.Count - 1, matching VisualChildrenCount.
			if (index < 0 || index >= Visuals.Count)
			{
				throw new ArgumentOutOfRangeException();
			}
			return Visuals[index];
		} 
	}
	/// <summary>
	/// Carries one image string to the SetImage and SetBackgroundImage handlers.
	/// </summary>
	public class ImageEventArgs : EventArgs
	{
		private string _image;
		public string Image { get => _image; set => _image = value; }
	}
}
