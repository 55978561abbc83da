/*
 * Holds the bean-type and drink-size step. Each option list comes from CoffeeOptions.Of for this
 * instance, and the step is valid only when both lists have a selection.
 */
using System.Collections.ObjectModel;
using System.Linq;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.CoffeeModel;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    /// <summary>
    /// The bean type and the drink size; Next waits until one of each is chosen.
    /// </summary>
    public class TypeSizeStepViewModel : WizardStepViewModelBase<CupOfCoffee>
    {
        public TypeSizeStepViewModel(CupOfCoffee businessObject) : base(businessObject)
        {
            DisplayName = "Type and size";
        }

        public ReadOnlyCollection<RouteOptionViewModel<BeanType>> AvailableBeanTypes { get; } = CoffeeOptions.Of<BeanType>();

        public ReadOnlyCollection<RouteOptionViewModel<DrinkSize>> AvailableDrinkSizes { get; } = CoffeeOptions.Of<DrinkSize>();

        public override bool IsValid()
        {
            // Needs at least one selected option in each list, so a bean type alone keeps Next
            // disabled.
            return AvailableBeanTypes.Any(o => o.IsSelected) && AvailableDrinkSizes.Any(o => o.IsSelected);
        }
    }
}
