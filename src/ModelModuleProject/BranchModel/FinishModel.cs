using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;

namespace VELRATOR.ModelModuleProject.BranchModel
{
    /// <summary>
    /// Closing page of the route-changing wizard; it asks nothing.
    /// </summary>
    public class FinishModel : WizardStepViewModelBase<BranchTest>
    {
        public FinishModel(BranchTest businessObject) : base(businessObject)
        {
            DisplayName = "Finish";
        }
    }
}
