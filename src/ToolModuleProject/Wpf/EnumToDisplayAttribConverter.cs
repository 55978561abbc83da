/*
 * Turns an enum value into display text for one-way WPF bindings. It uses the member's
 * DisplayAttribute name, looked up in that attribute's resources when a ResourceType is named;
 * otherwise it splits the member name into words. ConvertBack is not supported.
 */
using System;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Data;

namespace VELRATOR.ToolModuleProject.Wpf
{
    public class EnumToDisplayAttribConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!value.GetType().IsEnum)
            {
                throw new ArgumentException("Value must be an Enumeration type");
            }

            // The field is found by the value's name, so the attributes read are those on that
            // enum member.
            System.Reflection.FieldInfo fieldInfo = value.GetType().GetField(value.ToString());
            object[] attribArray = fieldInfo.GetCustomAttributes(false);

            foreach (object attrib in attribArray)
            {
                if (attrib is System.ComponentModel.DataAnnotations.DisplayAttribute)
                {
                    var displayAttrib = attrib as System.ComponentModel.DataAnnotations.DisplayAttribute;


                    if (displayAttrib.ResourceType == null)
                        return displayAttrib.Name;

                    string lookupValue = displayAttrib.Name;
                    string resourceTypeFullName = displayAttrib.ResourceType.FullName;
                    System.Reflection.Assembly resourceSourceAssembly = displayAttrib.ResourceType.Assembly;

                    // A new ResourceManager is built on each call.
                    ResourceManager resourceManager = new ResourceManager(resourceTypeFullName, resourceSourceAssembly);
                    // The Name serves as the resource key for the current UI culture; a missing
                    // entry falls back to the Name itself.
                    object resourceValue = resourceManager.GetObject(lookupValue, Thread.CurrentThread.CurrentUICulture);
                    return resourceValue != null ? resourceValue.ToString() : lookupValue;
                }
            }

            string name = System.Enum.GetName(value.GetType(), value);
            // "MyHTTPValue" becomes "My HTTP Value", and "Item2" becomes "Item 2".
            return Regex.Replace(name, "([a-z](?=[A-Z0-9])|[A-Z](?=[A-Z][a-z]))", "$1 "); //split pascal case with space.
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
