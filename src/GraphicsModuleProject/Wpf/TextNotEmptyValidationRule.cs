/*
 * A WPF validation rule that fails any bound value that is null, empty or only whitespace, and
 * passes every other string.
 */
using System.Globalization;
using System.Windows.Controls;
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
    /// <summary>
    /// Rule for validating if a textbox content is empty
    /// </summary>
    public class TextNotEmptyValidationRule : ValidationRule
    {
        /// <summary>
        /// Validation implementation
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A value that is not a string throws InvalidCastException here; null casts to a null
            // string.
            string str = (string)value;
            // IsNullOrWhiteSpace already covers null and empty, so the second test never changes
            // the result.
            if (string.IsNullOrWhiteSpace(str) || string.IsNullOrEmpty(str))
            {
                return new ValidationResult(false, string.Format("{0} {1}", "Text", StringResources.StringNullEmptyWhiteSpace));
            }
            else
            {
                return new ValidationResult(true, null);
            }
        }



    }
}
