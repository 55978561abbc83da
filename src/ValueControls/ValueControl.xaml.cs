using System;
using System.Windows;
using System.Windows.Controls;

namespace ValueControls
{
    public class ValueChangeArgs : EventArgs
    {
        public double Value { get; set; }
    }

    /// <summary>
    /// A labelled slider. Each move of the slider is passed on with the slider as sender, which is
    /// what the canvases' NotifyCanvasRadiusWidth and NotifyCanvasHeight read the value from.
    /// </summary>
    public partial class ValueControl : UserControl
    {
        public event EventHandler<ValueChangeArgs> NotifyOnValueChange;

        public ValueControl()
        {
            InitializeComponent();
        }

        private void SliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            NotifyOnValueChange?.Invoke(sender, new ValueChangeArgs { Value = e.NewValue });
        }
    }
}
