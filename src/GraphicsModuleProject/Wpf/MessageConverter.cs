/*
 * Joins the first two bound values into one message string, choosing the pattern from the
 * converter parameter; conversion is one-way only.
 */
using System;
using System.Windows.Data;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    public class MessageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string messagestringformat = string.Empty;

            // A null parameter falls to default; a non-string parameter throws
            // InvalidCastException, and fewer than two values throw IndexOutOfRangeException.
            switch ((string)parameter)
            {
                case "Format2":
                    {
                        messagestringformat = "" + values[0] + ":" + values[1] + "";


                        break;
                    }

                case "Format1":
                    {
                        // Example: values {"Delete", 7} give "Delete with id : 7 ?".
                        messagestringformat = "" + values[0] + " with id : " + values[1] + " ?";
                        break;
                    }

                default:
                    {
                        messagestringformat = "" + values[0] + ":" + values[1] + "";
                        break;
                    }
            }
            return messagestringformat;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
