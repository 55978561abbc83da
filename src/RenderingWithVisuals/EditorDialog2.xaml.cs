/*
 * An editor window lets the user pick a shape type, use context, function, colour, fill flag, flag
 * text and image files, and forwards each change to a canvas through its public events. The
 * private constructor fills the combo boxes, selects the canvas's current context and shape, and
 * only then subscribes the change handlers. Most handlers re-raise one public event, passing the
 * control itself as sender. In the other direction, GrantShapeDataToCanvas builds a Shape from the
 * current control state and hands it out through GrantShapeData, while NotifyOnShapeData copies a
 * shape's properties back into the controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Win32;
using VELRATOR.ModelModuleProject.ElectronicModel;
using VELRATOR.ModelModuleProject.ShapesModel;
using ShapesModel = VELRATOR.ModelModuleProject.ShapesModel;
using ValueControls;
using System.Diagnostics;

namespace RenderingWithVisuals
{
    /// <summary>
    /// Interaction logic for EditorDialog2.xaml
    /// </summary>
    public partial class EditorDialog2 : Window
    {
        /// <summary>
        /// Each of these events is raised from a control handler below with that handler's own
        /// sender and event args, so a subscriber sees the ComboBox, CheckBox, TextBox, ColorPicker
        /// or Button that changed.
        /// </summary>
        public event EventHandler<EventArgs> NotifyCanvasOnFlag;
        public event EventHandler<EventArgs> NotifyCanvasOnIndexChange;
        public event EventHandler<EventArgs> NotifyCanvasOnContext;
        public event EventHandler<EventArgs> NotifyCanvasOnFunction;
        public event EventHandler<EventArgs> NotifyCanvasShapeColor;
        public event EventHandler<EventArgs> NotifyCanvasCheckBox;
        public event EventHandler<CanvasControls.ImageEventArgs> NotifyCanvasImage;
        public event EventHandler<CanvasControls.ImageEventArgs> NotifyBackgroundImage;

        /// <summary>
        /// Never assigned in this class, so every shape built in GrantShapeDataToCanvas gets
        /// default(Point), which is (0,0).
        /// </summary>
        private Point point = default(Point);

        public EditorDialog2(CanvasControls.CanvasControl2 canvasCtrl)
            : this(canvasCtrl.canvas.Color, canvasCtrl.canvas.UseContext, canvasCtrl.canvas.ShapeType)
        {
        }

        /// <summary>
        /// For the single-list canvas of ShapeEditorView, which has neither shape functions nor
        /// groups: their controls are hidden, since nothing there handles their events.
        /// </summary>
        public EditorDialog2(CanvasControls.CanvasControl canvasCtrl)
            : this(canvasCtrl.canvas.Color, canvasCtrl.canvas.UseContext, canvasCtrl.canvas.ShapeType)
        {
            // Runs after the chained private constructor, so the controls already exist and are
            // populated when they are collapsed.
            ComboBoxFunction.Visibility = TextBoxIndex.Visibility = Visibility.Collapsed;
        }

        private EditorDialog2(Color color, UseContext context, ShapeType shapeType)
        {
            // InitializeComponent must come first, because every later step touches controls
            // declared in the XAML.
            this.InitializeComponent();
            ColorPicker.SelectedColor = color;
            // The initial colour is set before the handler is attached, so opening the dialog
            // raises no colour or image notification.
            ColorPicker.SelectedColorChanged += ColorPicker_SelectedColorChanged;
            InitializeComboBoxData();
            // The selections are made before the SelectionChanged handlers are attached, so
            // setting the canvas's own values is not echoed back to it. If a value is not among
            // the items, IndexOf returns -1 and the box is left with no selection.
            InitializeComboBoxSelection(context, shapeType);
            ComboBoxShape.SelectionChanged += ComboBoxShape_SelectionChanged;
            ComboBoxContext.SelectionChanged += ComboBoxContext_SelectionChanged;
            ComboBoxFunction.SelectionChanged += ComboBoxFunction_SelectionChanged;
            CheckBoxFilled.Unchecked += CheckBoxFilled_Unchecked;
            CheckBoxFilled.Checked += CheckBoxFilled_Checked;
            // Called directly because ComboBoxShape_SelectionChanged is not yet attached when the
            // initial shape is selected.
            UpdateControlsOnShape((ShapeType)ComboBoxShape.SelectedIndex);
        }

        private void InitializeComboBoxSelection(UseContext context, ShapeType shapeType)
        {
            // Relies on InitializeComboBoxData having run first; with empty item lists both
            // indexes would be -1.
            ComboBoxContext.SelectedIndex = ComboBoxContext.Items.IndexOf(context);
            ComboBoxShape.SelectedIndex = ComboBoxShape.Items.IndexOf(shapeType);
        }

        private void InitializeComboBoxData()
        {
            // The items are added in this order because ComboBoxShape_SelectionChanged and the
            // constructor cast SelectedIndex straight to ShapeType, so positions 0 to 5 must match
            // the enum's numeric values.
            ComboBoxShape.Items.Add(ShapesModel.ShapeType.None);
            ComboBoxShape.Items.Add(ShapesModel.ShapeType.Circle);
            ComboBoxShape.Items.Add(ShapesModel.ShapeType.Rectangle);
            ComboBoxShape.Items.Add(ShapesModel.ShapeType.Line);
            ComboBoxShape.Items.Add(ShapesModel.ShapeType.Cable);
            ComboBoxShape.Items.Add(ShapesModel.ShapeType.Pin);

            ComboBoxContext.Items.Add(ShapesModel.UseContext.None);
            ComboBoxContext.Items.Add(ShapesModel.UseContext.Graphics);
            ComboBoxContext.Items.Add(ShapesModel.UseContext.Logic);
            ComboBoxContext.Items.Add(ShapesModel.UseContext.Physic);

            ComboBoxFunction.Items.Add(ShapesModel.UseFunction.None);
            ComboBoxFunction.Items.Add(ShapesModel.UseFunction.Cable);
            ComboBoxFunction.Items.Add(ShapesModel.UseFunction.Socket);
        }

        private void ComboBoxContext_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NotifyCanvasOnContext(sender, e);
        }
        private void ComboBoxFunction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            NotifyCanvasOnFunction(sender, e);
        }

        private void CheckBoxFilled_Checked(object sender, RoutedEventArgs e)
        {
            NotifyCanvasCheckBox(sender, e);
        }

        private void CheckBoxFilled_Unchecked(object sender, RoutedEventArgs e)
        {
            NotifyCanvasCheckBox(sender, e);
        }

        private void ColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color?> e)
        {
            // A colour change raises two events in turn: first the colour notification, then an
            // image notification carrying an ImageEventArgs whose Image is set to an empty string.
            NotifyCanvasShapeColor(sender, e);
            CanvasControls.ImageEventArgs eventArgs = new CanvasControls.ImageEventArgs();
            eventArgs.Image = "";
            NotifyCanvasImage(sender, eventArgs);
        }
        private void ComboBoxShape_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The label and visibility changes run before the canvas is notified.
            UpdateControlsOnShape((ShapeType)((ComboBox)sender).SelectedIndex);
            NotifyCanvasShapeColor(sender, e);
        }

        /// <summary>
        /// Shapes without a case here, such as None, Line, Cable or a -1 index when nothing is
        /// selected, leave both value controls exactly as they were.
        /// </summary>
        private void UpdateControlsOnShape(ShapeType shape)
        {
            UserControl[] controls = new UserControl[] { ValueControlA, ValueControlB };
            UserControl[] controlsToOn;

            switch (shape)
            {
                // For Circle only A is listed, so A is shown with the label "Radius" and B is
                // collapsed.
                case (ShapeType.Circle):
                    controlsToOn = new UserControl[] { ValueControlA };
                    ValueControlA._Label.Content = "Radius";
                    SetControlsVisability(controls, controlsToOn);
                    break;
                case (ShapeType.Rectangle):
                    ValueControlA._Label.Content = "Width";
                    ValueControlB._Label.Content = "Height";
                    controlsToOn = new UserControl[] { ValueControlA, ValueControlB };
                    SetControlsVisability(controls, controlsToOn);
                    break;
                case (ShapeType.Pin):
                    ValueControlA._Label.Content = "Width";
                    ValueControlB._Label.Content = "Height";
                    controlsToOn = new UserControl[] { ValueControlA, ValueControlB };
                    SetControlsVisability(controls, controlsToOn);
                    break;
            }
        }

        /// <summary>
        /// Shows every control in controlsToOn, then collapses each control in controls that is not
        /// in controlsToOn. For example, with controls {A, B} and controlsToOn {A}, A becomes
        /// Visible and B becomes Collapsed.
        /// </summary>
        private void SetControlsVisability(UserControl[] controls, UserControl[] controlsToOn)
        {
            UserControl control;
            foreach (var ctr in controlsToOn)
            {
                control = ctr;
                control.Visibility = Visibility.Visible;
            }

            // The Where query is deferred and is only evaluated by the foreach below.
            var collapsed = controls.Where(ctr => !controlsToOn.Contains(ctr));

            foreach (var ctr in collapsed)
            {
                control = ctr;
                control.Visibility = Visibility.Collapsed;
            }
        }

        private void FlagChanged(object sender, TextChangedEventArgs e)
        {
            NotifyCanvasOnFlag(sender, e);
        }

        private void ShapeIndexChanged(object sender, TextChangedEventArgs e)
        {
            NotifyCanvasOnIndexChange(sender, e);
        }

        /// <summary>
        /// Nothing is raised if the dialog is cancelled. The button's Name picks the target: Img1
        /// raises NotifyCanvasImage and Img2 raises NotifyBackgroundImage, while any other name
        /// does nothing.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.FileName = "Image"; // Default file name
            dlg.DefaultExt = ".jpg"; // Default file extension
            dlg.Filter = "images (.jpg)|*.jpg;*.bmp"; // Filter files by extension
            // This is a relative path, so it is resolved against the process's current directory.
            dlg.InitialDirectory = "Images\\";

            // Show open file dialog box
            bool? result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                // Open document
                string filename = dlg.FileName;

                CanvasControls.ImageEventArgs eventArgs = new CanvasControls.ImageEventArgs();
                eventArgs.Image = filename;
                if ((sender as Button).Name == "Img1")
                {
                    NotifyCanvasImage(sender, eventArgs);
                }
                else if ((sender as Button).Name == "Img2")
                {
                    NotifyBackgroundImage(sender, eventArgs);
                }
            }
        }

        public event EventHandler<Shape> GrantShapeData;

        /// <summary>
        /// Builds a new shape from the current control state. A combo box with no selection falls
        /// back to its None value. The casts of SelectedColor and IsChecked to non-nullable types
        /// throw InvalidOperationException if the picker has no colour or the checkbox is
        /// indeterminate.
        /// </summary>
        public void GrantShapeDataToCanvas(object sender, object e)
        {
            GrantShapeData(this, ShapesModel.ShapeFactory.GetShape((ShapeType)(ComboBoxShape.SelectedItem ?? ShapeType.None), (UseContext)(ComboBoxContext.SelectedItem ?? UseContext.None), (UseFunction)(ComboBoxFunction.SelectedItem ?? UseFunction.None),
                point, (Color)ColorPicker.SelectedColor, TextBoxFlag.Text, (bool)CheckBoxFilled.IsChecked?true:false, ValueControlA._Slider.Value, ValueControlA._Slider.Value, ValueControlB._Slider.Value, "")
            );
        }

        /// <summary>
        /// Because the change handlers are attached, setting the shape, context and function
        /// selections and the checkbox state raises their handlers whenever a value actually
        /// changes. This sends the values back to the canvas as notifications. A null flag is shown
        /// as an empty text box.
        /// </summary>
        public void NotifyOnShapeData(object sender, Shape e)
        {
            ComboBoxShape.SelectedItem = GetShapeType(e);
            ColorPicker.SelectedColor = e.color;
            CheckBoxFilled.IsChecked = e.filled;
            ComboBoxContext.SelectedItem = e.context;
            ComboBoxFunction.SelectedItem = e.function;
            TextBoxFlag.Text = e.flag==null?"":e.flag;
        }

        /// <summary>
        /// The first matching type check wins, so if Cable or Pin derives from one of the later
        /// types, the earlier check keeps it from being reported as that base shape. Any other
        /// Shape maps to None.
        /// </summary>
        private ShapeType GetShapeType(Shape type)
        {
            if (type is Cable)
            {
                return ShapeType.Cable;
            }
            else if (type is Pin)
            {
                return ShapeType.Pin;
            }
            else if (type is Circle)
            {
                return ShapeType.Circle;
            }
            else if (type is Rectangle)
            {
                return ShapeType.Rectangle;
            }
            else if (type is Line)
            {
                return ShapeType.Line;
            }
            return ShapeType.None;
        }

        public void GroupSelectionChanged(object sender, List<Shape> e)
        {
            // Ignores the list it receives and resets the index text to "0" whenever the group
            // selection changes.
            TextBoxIndex.Text = "0";
        }
    }
}
