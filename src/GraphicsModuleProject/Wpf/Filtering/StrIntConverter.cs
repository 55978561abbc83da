using System;
using System.Globalization;
using System.Windows.Data;

namespace VELRATOR.GraphicsModuleProject.Wpf.Filtering
{
    /// <summary>
    /// The number of a record's id after its first parameter characters, as a long for
    /// AFilter.FilterLong: "PL00004" with 2 gives 4. An id with no number there gives 0.
    /// </summary>
    public class StrIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var rest = (string)new StrStrConverter().Convert(value, targetType, parameter, culture);
            return Tool.GetInt64(rest, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
