/*
 * A wizard step over the shared BranchTest object that is always valid and does nothing when
 * moving forward or back.
 */
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;

namespace VELRATOR.ModelModuleProject.BranchModel
{
    public class Step3Model
       :WizardStepViewModelBase<BranchTest>
    {
        public Step3Model(BranchTest businessObject)
            : base(businessObject)
        {
        }

        public override bool IsValid()
        {
            return true;
        }

        public override void PrepareForNext()
        {
        }

        public override void PrepareForPrevious()
        {
        }
    }
}
