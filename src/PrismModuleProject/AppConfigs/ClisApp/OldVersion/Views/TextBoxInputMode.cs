/*
 * The three text box input modes: None, DecimalInput and DigitInput.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    public enum TextBoxInputMode
    {
        None,
        DecimalInput,
        DigitInput
    }
}
