/*
 * Keeps the canvas's drawing settings and its preview cursor in step with the controls of a
 * configuration dialog. Each handler checks the type of the control that raised it, reads its
 * value into the shared settings (ShapeType, Color, Radius, SizeWidth, SizeHeight, Filled, Flag,
 * Image), and then either rebuilds ShapeCursor through ShapeFactory or patches the existing cursor
 * in place. Shapes inserted later by the base canvas are built from these same settings.
 */
using VELRATOR.GraphicsModuleProject.Wpf.CanvasControls.Groups;
using VELRATOR.ModelModuleProject.ShapesModel;
using System;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
namespace CanvasControls
{
    public class CanvasWithConfigDialog2: CanvasWithShapeConnections
    {
        public CanvasWithConfigDialog2() : base() 
        {
            Color = System.Windows.Media.Colors.Green;
            ShapeType = ShapeType.Rectangle;
            // The cursor must be rebuilt after ShapeType is set, so that later casts to Rectangle
            // or Circle in the size handlers match the cursor's real type.
            ShapeCursor = ShapeFactory.GetShape(ShapeType, Color, Filled, Radius, SizeWidth, SizeHeight);
        }

        public override void NotifyCanvasOnContext(Object sender, EventArgs e)
        {
            // Only a ComboBox sender is read; its SelectedValue must be a UseContext value, or the
            // cast throws.
            if (sender is ComboBox) UseContext = (UseContext)((ComboBox)sender).SelectedValue;
        }

        public override void NotifyCanvasShapeColor(Object sender, EventArgs e)
        {
            if(sender is ComboBox)
	        {
                ShapeType = (ShapeType)((ComboBox)sender).SelectedValue;
	        }else if(sender is ColorPicker)
            {
                Color=((ColorPicker)sender).SelectedColor.Value;
            }
            
           // Both branches end here, because a change of type needs a new cursor object and not
           // just a changed property. A sender of any other type still rebuilds the cursor from
           // the current settings.
           ShapeCursor = ShapeFactory.GetShape(ShapeType, Color, Filled, Radius, SizeWidth, SizeHeight);
        }

        public override void NotifyCanvasRadiusWidth(Object sender, EventArgs e)
        {
            // The cast to Circle relies on ShapeCursor having been rebuilt for the current
            // ShapeType, as the constructor and NotifyCanvasShapeColor do.
            if (ShapeType == ShapeType.Circle)
            {
                if (sender is Slider) Radius=((Slider)sender).Value;
                // Read in the current culture; text that is not a number keeps the last value.
                if (sender is TextBox && double.TryParse(((TextBox)sender).Text, out double r)) Radius = r;
                ((Circle)ShapeCursor).Radius = Radius;
            }

            // Rectangle and Pin share width and height. For Pin, the cast requires the cursor
            // built for Pin to be a Rectangle.
            if (ShapeType == ShapeType.Rectangle||ShapeType==ShapeType.Pin)
            {
                if (sender is Slider) SizeWidth=((Slider)sender).Value;
                if (sender is TextBox && double.TryParse(((TextBox)sender).Text, out double w)) SizeWidth = w;
                ((Rectangle)ShapeCursor).Size = new Size(SizeWidth, SizeHeight);
            }

        }

        public override void NotifyCanvasHeight(Object sender, EventArgs e)           
        {
            if (ShapeType == ShapeType.Rectangle||ShapeType==ShapeType.Pin )
            {
                if (sender is Slider) SizeHeight = ((Slider)sender).Value;
                // A TextBox holding, for example, "12,5" or "abc" fails TryParse in some cultures
                // and leaves SizeHeight unchanged.
                if (sender is TextBox && double.TryParse(((TextBox)sender).Text, out double h)) SizeHeight = h;
                ((Rectangle)ShapeCursor).Size = new Size(SizeWidth, SizeHeight);
            }

        }

        public override void CheckBoxChanged(Object sender, EventArgs e)
        {
            if (sender is CheckBox) Filled=((CheckBox)sender).IsChecked.Value;

            // Runs for any sender, so the cursor always takes the current Filled value even when
            // no CheckBox raised the event.
            ShapeCursor.filled = Filled;
        }

        public override void FlagChanged(Object sender, EventArgs e)
        {
            if (sender is TextBox) Flag=((TextBox)sender).Text;
        }

        public override void SetImage(Object sender,ImageEventArgs e)
        {
            Image = e.Image;
            ShapeCursor.Image = e.Image;
        }

        public override void SetBackgroundImage(Object sender, ImageEventArgs e)
        {
            // This also overwrites Image, so shapes inserted afterwards (other than lines and
            // cables) carry the background picture as well.
            Image = e.Image;
            Background.Image = e.Image;
        }
         
    }
}
