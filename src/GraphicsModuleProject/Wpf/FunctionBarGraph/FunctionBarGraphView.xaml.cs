/*
 * Code-behind for a bar-graph view that exposes a value, a colour-switch threshold and a function
 * number as bindable dependency properties and binds its markup to itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf.FunctionBarGraph
{
    /// <summary>
    /// Interaction logic for FunctionBarGraphView.xaml
    /// </summary>
    public partial class FunctionBarGraphView : UserControl
    {
        #region dependency properties
        /// <summary>
        /// Registered without metadata, so Value and ColorSwitchValue default to 0.0 and FunctionNr
        /// to 0, and no change callback runs.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double),
                typeof(FunctionBarGraphView));

        public static readonly DependencyProperty ColorSwitchValueProperty =
            DependencyProperty.Register("ColorSwitchValue", typeof(double),
                typeof(FunctionBarGraphView)); 

        public static readonly DependencyProperty FunctionNrProperty =
            DependencyProperty.Register("FunctionNr", typeof(int),
                typeof(FunctionBarGraphView));
        #endregion

        public FunctionBarGraphView()
        {
            this.InitializeComponent();
            // The root element, not the control, takes this view as its DataContext, so outer
            // bindings on the control keep the inherited context. This line must follow
            // InitializeComponent, which creates LayoutRoot.
            this.LayoutRoot.DataContext = this;
        }

        public double Value
        {
            get{return (double)GetValue(ValueProperty);}
            set{SetValue(ValueProperty, value);}
        }

        public double ColorSwitchValue
        {
            get { return (double)GetValue(ColorSwitchValueProperty); }
            set { SetValue(ColorSwitchValueProperty, value); }
        }

        public int FunctionNr
        {
            get { return (int)GetValue(FunctionNrProperty); }
            set { SetValue(FunctionNrProperty, value); }
        }
    }
}
