/*
 * Wizard page for a cup of coffee's extras: the flavoring and temperature options are built from
 * their enums, and the page counts as valid once any temperature option is selected.
 */
using System.Collections.ObjectModel;
using System.Linq;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.CoffeeModel;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    /// <summary>
    /// Any number of flavorings and one temperature; Next waits for the temperature.
    /// </summary>
    public class ExtrasStepViewModel : WizardStepViewModelBase<CupOfCoffee>
    {
        public ExtrasStepViewModel(CupOfCoffee businessObject) : base(businessObject)
        {
            DisplayName = "Extras";
        }

        public ReadOnlyCollection<RouteOptionViewModel<Flavorings>> AvailableFlavorings { get; } = CoffeeOptions.Of<Flavorings>();

        public ReadOnlyCollection<RouteOptionViewModel<Temperature>> AvailableTemperatures { get; } = CoffeeOptions.Of<Temperature>();

        public override bool IsValid()
        {
            // Flavorings play no part here, so with no flavoring chosen the page is still valid.
            return AvailableTemperatures.Any(o => o.IsSelected);
        }
    }
}
