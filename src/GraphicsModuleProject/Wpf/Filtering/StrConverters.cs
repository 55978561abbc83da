using System;
using System.Globalization;
using System.Windows.Data;

namespace VELRATOR.GraphicsModuleProject.Wpf.Filtering
{
    /// <summary>
    /// Cuts the first parameter characters (the letters before the number) off an id typed in a
    /// filter box, as the filters' XLetters: "PL00004" with 2 gives "00004", with 0 it stays as
    /// it is. Shorter text gives "", null stays null.
    /// </summary>
    public class StrStrConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            int cut = System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
            if (text == null) return null;
            return text.Length > cut ? text.Substring(cut) : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A record's id as a long for AFilter.FilterLong: a number as it is, a text id without its
    /// first parameter characters ("PL00004" with 2 gives 4). A text id with no number there
    /// gives 0.
    /// </summary>
    public class StrIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string)) return System.Convert.ToInt64(value, culture);
            var rest = (string)new StrStrConverter().Convert(value, targetType, parameter, culture);
            return Tool.GetInt64(rest, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
