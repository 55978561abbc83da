/*
 * Multi-value converter that picks a brush by comparing two doubles, with values[0] as the value
 * and values[1] as the threshold.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace VELRATOR.GraphicsModuleProject.Wpf.FunctionBarGraph
{
    public class ColorFrom2Params : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double value = (double) values[0];
            double colorSwitchValue = (double) values[1];
            SolidColorBrush ret = new SolidColorBrush(Colors.LightSalmon);

            // For value 5, a threshold of 3 or 5 gives LightSkyBlue, while 7 keeps LightSalmon, as
            // does NaN in either input.
            if(colorSwitchValue <= value)
                ret = new SolidColorBrush(Colors.LightSkyBlue);

            return ret;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
