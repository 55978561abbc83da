/*
 * Builds a four-page wizard over a BranchTest model. GetWizardView calls the empty ConfigureModel
 * and then CreateSteps, which pairs the Step1, Step2, Step3 and Finish views with view models that
 * all receive the same model instance. The parameterless base constructor leaves the container
 * null.
 */
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.ModelModuleProject.BranchModel;
using VELRATOR.ViewModuleProject.BranchView;
using System.Collections.Generic;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    public class RouteChangingStepsWizard : WizardCreator<BranchTest>
    {
        public override void ConfigureModel(BranchTest model)
        {
        }

        protected override List<CompleteStep<BranchTest>> CreateSteps(BranchTest m)
        {
            Step1Model step1Model = new Step1Model(m);
            Step2Model step2Model = new Step2Model(m);
            Step3Model step3Model = new Step3Model(m);
            FinishModel finishModel = new FinishModel(m);

            // Only Step1 starts as Visited. The list order is the order handed to ProvideSteps.
            List<CompleteStep<BranchTest>> steps = new List<CompleteStep<BranchTest>>
            {
                new CompleteStep<BranchTest>{ViewModel = step1Model, ViewType = typeof(Step1), Visited = true },
                new CompleteStep<BranchTest>{ViewModel = step2Model, ViewType = typeof(Step2)},
                new CompleteStep<BranchTest>{ViewModel = step3Model, ViewType = typeof(Step3)},
                new CompleteStep<BranchTest>{ViewModel = finishModel, ViewType = typeof(Finish)},
            };

            return steps;
        }
    }

}
