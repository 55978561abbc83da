/*
 * Shows the wizard's final summary from the option lists of the earlier pages, which are passed to
 * the constructor. Each Selected property reads its list again on every get and joins the display
 * names of the chosen options, so it reflects the current selection.
 */
using System.Collections.Generic;
using System.Linq;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.CoffeeModel;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    /// <summary>
    /// Last page: what was chosen on the earlier pages, read from their option lists.
    /// </summary>
    public class SummaryStepViewModel : WizardStepViewModelBase<CupOfCoffee>
    {
        private readonly IEnumerable<RouteOptionViewModel<BeanType>> beanTypes;
        private readonly IEnumerable<RouteOptionViewModel<DrinkSize>> drinkSizes;
        private readonly IEnumerable<RouteOptionViewModel<Flavorings>> flavorings;
        private readonly IEnumerable<RouteOptionViewModel<Temperature>> temperatures;

        public SummaryStepViewModel(CupOfCoffee businessObject,
            IEnumerable<RouteOptionViewModel<BeanType>> beanTypes, IEnumerable<RouteOptionViewModel<DrinkSize>> drinkSizes,
            IEnumerable<RouteOptionViewModel<Flavorings>> flavorings, IEnumerable<RouteOptionViewModel<Temperature>> temperatures)
            : base(businessObject)
        {
            DisplayName = "Summary";
            this.beanTypes = beanTypes;
            this.drinkSizes = drinkSizes;
            this.flavorings = flavorings;
            this.temperatures = temperatures;
        }

        public string SelectedBeanType => Selected(beanTypes);

        public string SelectedDrinkSize => Selected(drinkSizes);

        public string SelectedFlavorings => Selected(flavorings);

        public string SelectedTemperature => Selected(temperatures);

        /// <summary>
        /// Joins the DisplayName of each selected option, in list order, with ", ". For example,
        /// two chosen flavorings A and B give "A, B", and no chosen option gives an empty string.
        /// </summary>
        private static string Selected<E>(IEnumerable<RouteOptionViewModel<E>> options)
        {
            return string.Join(", ", options.Where(o => o.IsSelected).Select(o => o.DisplayName));
        }
    }
}
