/*
 * Wizard page titled "Race" over a DictionariesModel. Validation always passes, and moving forward
 * or back triggers no work.
 */
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;

namespace VELRATOR.ModelModuleProject.ClisWizardModel.Dictionaries
{
    public class RaceModel : WizardStepViewModelBase<DictionariesModel>
    {
        public RaceModel( DictionariesModel businessObject ) : base( businessObject ) { DisplayName = "Race"; }

        public override bool IsValid() { return true; }

        public override void PrepareForNext() { }

        public override void PrepareForPrevious() { }
    }
}
