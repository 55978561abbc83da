using System.ComponentModel;
using IZPackage;

namespace VELRATOR
{
    public static partial class Tool
    {
        /// <summary>
        /// The public properties of obj's type, in declaration order: the name as key, the display
        /// name (a [DisplayName] or else the name) as value.
        /// </summary>
        public static AssocTable GetPropertiesByReflection(object obj)
        {
            AssocTable table = new AssocTable();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj))
            {
                table.Add(property.Name, property.DisplayName);
            }
            return table;
        }
    }
}
