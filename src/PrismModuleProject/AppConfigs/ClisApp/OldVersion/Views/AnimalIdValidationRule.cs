/*
 * Binding validation rule that checks an animal id string by creating a fresh Animal and applying
 * its IdStrRegexValidationRule. It reports only valid or invalid and gives no error content.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using System.Globalization;
using System.Windows.Controls;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    public class AnimalIdValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string strId = (string)value;
            Animal animal = new Animal();
            if (animal.IdStrRegexValidationRule(strId))
            {
                return new ValidationResult(true, null);
            }
            else
            {
                return new ValidationResult(false, null);
            }
        }
    }
}
