/*
 * A WPF user control that exposes four double-valued dependency properties (Value, Mean, Factor
 * and MaxDelta) so a parent can set or bind them. The code-behind only declares these properties
 * and points the inner layout's bindings at the control itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableBarGraph
{
    /// <summary>
    /// Interaction logic for CustomizableBarGraphView.xaml
    /// </summary>
    public partial class CustomizableBarGraphView : UserControl
    {
        /// <summary>
        /// Registered without metadata, so each property defaults to 0.0 and no change callback
        /// runs here; any reaction to a new value comes through bindings.
        /// </summary>
        public static readonly DependencyProperty ValueProperty
          = DependencyProperty.Register
          (
              "Value",
              typeof(double),
              typeof(CustomizableBarGraphView)
          );

        public static readonly DependencyProperty MeanProperty
          = DependencyProperty.Register
          (
              "Mean",
              typeof(double),
              typeof(CustomizableBarGraphView)
          );

        public static readonly DependencyProperty FactorProperty
          = DependencyProperty.Register
          (
              "Factor",
              typeof(double),
              typeof(CustomizableBarGraphView)
          );

        public static readonly DependencyProperty MaxDeltaProperty
          = DependencyProperty.Register
          (
              "MaxDelta",
              typeof(double),
              typeof(CustomizableBarGraphView)
          );

        public CustomizableBarGraphView()
        {
            this.InitializeComponent();
            // Setting the context on LayoutRoot rather than on the control lets inner bindings
            // resolve against these properties, while the control's own DataContext is still
            // inherited, so outside bindings to Value and the others keep working.
            this.LayoutRoot.DataContext = this;
        }

        public double Value
        {
            get { return (double)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public double Mean
        {
            get { return (double)this.GetValue(MeanProperty); }
            set { this.SetValue(MeanProperty, value); }
        }

        public double Factor
        {
            get { return (double)this.GetValue(FactorProperty); }
            set { this.SetValue(FactorProperty, value); }
        }

        public double MaxDelta
        {
            get { return (double)this.GetValue(MaxDeltaProperty); }
            set { this.SetValue(MaxDeltaProperty, value); }
        }
    }
}
