using System;
using System.Globalization;
using System.Windows.Data;

namespace VELRATOR.GraphicsModuleProject.Wpf.Filtering
{
    /// <summary>
    /// Cuts the first parameter characters (the letters before the number) off an id typed in a
    /// filter box: "PL00004" with 2 gives "00004". Shorter text gives "", null stays null.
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
}
