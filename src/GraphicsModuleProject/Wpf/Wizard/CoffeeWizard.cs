using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.CoffeeModel;
using VELRATOR.ViewModuleProject.CoffeeView;
using System.Collections.Generic;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
         /// <summary>
        /// Wizard builder that makes a wizard of the type CupOfCoffee
        /// </summary>
    public class CoffeeWizard : WizardCreator<CupOfCoffee>
    {
        protected override List<CompleteStep<CupOfCoffee>> CreateSteps(CupOfCoffee m)
        {
            // Instantiate the view models that will display on the pages.
            WelcomeStepViewModel welcomeStepViewModel = new WelcomeStepViewModel(m);
            // The summary page reads the option lists from these two view models, so they must be
            // built before it.
            TypeSizeStepViewModel typeSizeStepViewModel = new TypeSizeStepViewModel(m);
            ExtrasStepViewModel extrasStepViewModel = new ExtrasStepViewModel(m);
            // Shares the available bean types, sizes, flavorings and temperatures with the earlier
            // pages so the summary lists the same options the user picked from.
            SummaryStepViewModel summaryStepViewModel
                  = new SummaryStepViewModel(m, typeSizeStepViewModel.AvailableBeanTypes, typeSizeStepViewModel.AvailableDrinkSizes,
                      extrasStepViewModel.AvailableFlavorings, extrasStepViewModel.AvailableTemperatures);

            // Create the pages themselves and pair them with their corresponding view model
            // CompleteStep<T> is part of the framework and basically acts like a tuple of DataContext and View, with T type safety
            return new List<CompleteStep<CupOfCoffee>>()
            {
                new CompleteStep<CupOfCoffee>(){ViewModel = welcomeStepViewModel, ViewType = typeof(WelcomePageView), Visited = true},
                new CompleteStep<CupOfCoffee>(){ViewModel = typeSizeStepViewModel, ViewType = typeof(CoffeeTypeSizePageView) },
                new CompleteStep<CupOfCoffee>(){ViewModel = extrasStepViewModel, ViewType = typeof(CoffeeExtrasPageView)},
                new CompleteStep<CupOfCoffee>(){ViewModel = summaryStepViewModel, ViewType = typeof(CoffeeSummaryPageView)},
            };
        }

        // Configure the wizard's business object before the wizard gets shown.
        public override void ConfigureModel(CupOfCoffee model)
        {
        }
    }
}
