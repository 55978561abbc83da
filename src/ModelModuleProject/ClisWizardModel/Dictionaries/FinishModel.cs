/*
 * Final wizard page titled "Finish." over a DictionariesModel. It always reports valid and takes
 * no action on forward or back navigation.
 */
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;

namespace VELRATOR.ModelModuleProject.ClisWizardModel.Dictionaries
{
    public class FinishModel : WizardStepViewModelBase<DictionariesModel>
    {
        public FinishModel( DictionariesModel businessObject ) : base( businessObject ) { DisplayName = "Finish."; }

        public override bool IsValid() { return true; }

        public override void PrepareForNext() { }

        public override void PrepareForPrevious() { }
    }
}
