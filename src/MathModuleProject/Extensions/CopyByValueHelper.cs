using System;
using System.Reflection;

namespace VELRATOR.MathModuleProject.Extensions
{
    /// <summary>
    /// Copies an object by value: value types and strings come back as they are, any other object
    /// as a new instance of its type with every readable and writable property copied.
    /// </summary>
    public static class CopyByValueHelper
    {
        public static T PropertyCopy<T>(T source)
        {
            if (source == null || source is ValueType || source is string)
                return source;
            System.Type type = source.GetType();
            object copy = Activator.CreateInstance(type);
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                    property.SetValue(copy, property.GetValue(source));
            }
            return (T)copy;
        }
    }
}
