/*
 * Validates a whole data-grid row at once: the value WPF hands in is treated as a BindingGroup.
 * The row-level Error text of every item that implements IDataErrorInfo is gathered into one
 * failed result. Items without that interface, or with an empty Error, count as passing.
 */
namespace   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion
{
    using   System.ComponentModel;
    using   System.Text;
    using   System.Windows.Controls;
    using   System.Windows.Data;
    using   System.Globalization;
    using   System.Linq;

    public class RowValidationRules : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var bindingGroup    = (BindingGroup)value;
            var strBld          = (StringBuilder)null;
            foreach (object item in bindingGroup.Items)
            {
                var dataError = item as IDataErrorInfo;
                if(dataError != null)
                {
                    if(!string.IsNullOrEmpty(dataError.Error))
                    {
                        if(strBld == null)
                            strBld = new StringBuilder();
                        // Messages are joined with a comma, e.g. "A" then "B" gives "A, B".
                        strBld.Append((strBld.Length > 0 ? ", " : "") + dataError.Error);
                    }
                }
            }
            // The builder is created only when some Error was non-empty, so null here means every
            // item passed.
            if(strBld != null)
                return new ValidationResult(false, strBld.ToString());
            return ValidationResult.ValidResult;
        }
    }
}
