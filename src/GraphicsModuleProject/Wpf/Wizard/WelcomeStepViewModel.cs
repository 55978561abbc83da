using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.CoffeeModel;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    /// <summary>
    /// Opening page of the coffee wizard; it asks nothing.
    /// </summary>
    public class WelcomeStepViewModel : WizardStepViewModelBase<CupOfCoffee>
    {
        public WelcomeStepViewModel(CupOfCoffee businessObject) : base(businessObject)
        {
            DisplayName = "Welcome";
        }
    }
}
