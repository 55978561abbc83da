/*
 * A binding-group validation rule that collects the IDataErrorInfo.Error text of every bound item
 * into one failure message.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    using System.Text;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Controls;
    using System.Windows.Data;

    public class SampleValidationRules : ValidationRule
    {
        // Source: http://msdn.microsoft.com/en-us/library/system.windows.controls.validationrule.validate.aspx
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // The rule must be attached to a BindingGroup; any other value throws
            // InvalidCastException.
            BindingGroup bindingGroup = (BindingGroup)value;
            StringBuilder error = null;

            foreach (object item in bindingGroup.Items)
            {
                IDataErrorInfo dataError = item as IDataErrorInfo;
                if (dataError != null)
                {
                    if (!string.IsNullOrEmpty(dataError.Error))
                    {
                        if (error == null)
                            error = new StringBuilder();

                        // Messages are joined with ", ", so errors "A" and "B" give "A, B". Items
                        // without errors are skipped.
                        error.Append((error.Length != 0 ? ", " : "") + dataError.Error);
                    }
                }
            }

            // A null builder means no item reported an error.
            if (error != null)
                return new ValidationResult(false, error.ToString());

            return ValidationResult.ValidResult;
        }
    }
}
