/*
 * Builds a four-page wizard over a DictionariesModel. WizardCreator.GetWizardView first calls the
 * empty ConfigureModel and then CreateSteps, which builds every page view model on the same model
 * instance. No container is passed, so the base constructor chain leaves the container field null.
 */
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.ClisWizardModel.Dictionaries;
using VELRATOR.ViewModuleProject.ClisWizardView.Dictionaries;
using System.Collections.Generic;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    public class ClisDictionariesWizard : WizardCreator<DictionariesModel>
    {
        /// <summary>
        /// Left empty, so CreateSteps receives the business object exactly as WizardViewModel
        /// created it.
        /// </summary>
        public override void ConfigureModel(DictionariesModel model)
        {
        }

        protected override List<CompleteStep<DictionariesModel>> CreateSteps(DictionariesModel m)
        {
            // All four view models are constructed with the same model m.
            Step1Model step1Model = new Step1Model(m);
            BreederModel breederModel = new BreederModel(m);
            RaceModel raceModel = new RaceModel(m);
            FinishModel finishModel = new FinishModel(m);

            // Only the first step starts as Visited. The list order is the order handed to
            // ProvideSteps.
            List<CompleteStep<DictionariesModel>> steps = new List<CompleteStep<DictionariesModel>>
            {
                new CompleteStep<DictionariesModel>{ViewModel = step1Model, ViewType = typeof(Step1), Visited = true },
                new CompleteStep<DictionariesModel>{ViewModel = breederModel, ViewType = typeof(Breeder)},
                new CompleteStep<DictionariesModel>{ViewModel = raceModel, ViewType = typeof(Race)},
                new CompleteStep<DictionariesModel>{ViewModel = finishModel, ViewType = typeof(Finish)},
            };

            return steps;
        }
    }
}
