/*
 * Turns edits from a configuration view into the canvas's current shape settings and keeps the
 * cursor shape in step with them. Each handler reads a value from the control that sent the event
 * and stores it in the inherited setting. It then either rebuilds the cursor through ShapeFactory
 * or updates a property on the existing cursor. The radius and width handler acts only for the
 * Circle and Rectangle types, and the height handler only for Rectangle, so input for other types
 * is ignored.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELRATOR.ModelModuleProject.ShapesModel;
using Xceed.Wpf.Toolkit;

namespace CanvasControls
{
    public class CanvasWithConfigDialog : CanvasWithShapeCursor
    {
        public CanvasWithConfigDialog()
            : base()
        {
            Color = System.Windows.Media.Colors.Green;
            ShapeType = ShapeType.Rectangle;
            // The base constructor leaves a red Circle as the cursor, so it is replaced here to
            // match the Green Rectangle defaults set above.
            ShapeCursor = ShapeFactory.GetShape(ShapeType, Color, Filled, Radius, SizeWidth, SizeHeight);         
        }

        // implement callback from view
        public override void NotifyCanvasOnContext(System.Object sender, System.EventArgs e)
        {
            if (sender is ComboBox) UseContext = (UseContext)(sender as ComboBox).SelectedValue;
        }

        public override void NotifyCanvasShapeColor(System.Object sender, System.EventArgs e)
        {
            // A ComboBox sender supplies the shape type and a ColorPicker supplies the color.
            // Whichever control fired, the cursor is rebuilt from all the settings, so a type
            // change produces a new cursor object instead of changing the old one.
            if (sender is ComboBox) ShapeType = (ShapeType)(sender as ComboBox).SelectedValue;
            if (sender is ColorPicker) Color = (sender as ColorPicker).SelectedColor.Value;
            ShapeCursor = ShapeFactory.GetShape(ShapeType, Color, Filled, Radius, SizeWidth, SizeHeight);
        }
        public override void NotifyCanvasRadiusWidth(System.Object sender, System.EventArgs e)
        {
            if (ShapeType == ShapeType.Circle)
            {
                if (sender is Slider)        Radius = (sender as Slider).Value;
                // Empty or non-numeric text keeps the last value.
                if (sender is TextBox && Double.TryParse((sender as TextBox).Text, out double r)) Radius = r;
                (ShapeCursor as Circle).Radius = Radius;
            }
            // One control drives both the circle radius and the rectangle width. Here the height
            // is kept from SizeHeight.
            if (ShapeType == ShapeType.Rectangle)
            {
                if (sender is Slider)        SizeWidth = (sender as Slider).Value;
                if (sender is TextBox && Double.TryParse((sender as TextBox).Text, out double w)) SizeWidth = w;
                (ShapeCursor as Rectangle).Size = new Size(SizeWidth, SizeHeight);
            }
        }
        public override void NotifyCanvasHeight(System.Object sender, System.EventArgs e)
        {
            if (ShapeType == ShapeType.Rectangle)
            {
                if (sender is Slider) SizeHeight = (sender as Slider).Value;
                if (sender is TextBox && Double.TryParse((sender as TextBox).Text, out double h)) SizeHeight = h;
                (ShapeCursor as Rectangle).Size = new Size(SizeWidth, SizeHeight);
            }
        }
        public override void CheckBoxChanged(System.Object sender, System.EventArgs e)
        {
            if (sender is CheckBox)  Filled = (sender as CheckBox).IsChecked.Value;
            ShapeCursor.filled = Filled;
        }

        public override void FlagChanged(System.Object sender, System.EventArgs e)
        {
            if (sender is TextBox) Flag = (sender as TextBox).Text;
        }

        public override void SetImage(System.Object sender, ImageEventArgs e) 
        {
            Image = e.Image;
            ShapeCursor.Image = e.Image;
        }

        public override void SetBackgroundImage(System.Object sender, ImageEventArgs e)
        {
            Image = e.Image;
            // Both image handlers write the same Image setting, so after a background change the
            // next inserted non-line shape also gets the background image.
            Background.Image = e.Image; 
        }
    
    }
}
