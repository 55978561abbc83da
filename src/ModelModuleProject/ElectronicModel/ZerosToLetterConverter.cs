/*
 * One-way WPF converter that shortens a boxed double using G, M or k suffixes; ConvertBack always
 * throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows;

namespace VELRATOR.ModelModuleProject.ElectronicModel
{
    public class ZerosToLetterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double; any other type throws InvalidCastException.
            double val = (double)value;
            string result = val.ToString();
            // The thresholds are strictly greater-than, so 1000 stays "1000" while 1500 becomes
            // "1.5k". ToString uses the current culture, not the culture argument.
            if (val > 1000000000)
            {
                result = (((double)val) / 1000000000).ToString() + "G";
            }
            else if (val > 1000000)
            {
                result = (((double)val) / 1000000).ToString() + "M";
            }
            else if (val > 1000)
            {
                result = (((double)val) / 1000).ToString() + "k";
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
