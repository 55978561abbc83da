/*
 * Two one-way WPF value converters; ConvertBack throws NotSupportedException in both.
 */
using System;
using System.Windows.Data;

namespace VELRATOR.ModelModuleProject.ClisModel.ViewResources
{
    public class WaterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value converts to 0.
            double val = System.Convert.ToDouble(value);
            // Zero stays zero rather than mapping to -6.25. Other values map linearly: 50 gives 0,
            // 58 gives 1 and 10 gives -5.
            if (val != 0)
            {
                val = 0.125 * (val - 50);
            }
            return val;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
                return ((DateTime?)value).Value.ToShortDateString();
            else
                return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
