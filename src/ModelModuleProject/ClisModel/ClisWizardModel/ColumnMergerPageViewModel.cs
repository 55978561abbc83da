/*
 * Wizard step that loads the selected file's CSV header into the column merger and reports itself
 * valid only after that load has returned. IsValid reads only the done flag, which is reset to -1
 * and then raised to 1 after loading.
 */
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    public class ColumnMergerPageViewModel : WizardStepViewModelBase<ClisWizardModel>
    {

        public ColumnMergerPageViewModel(ClisWizardModel model):
            base(model)
        {
            ResetCounters();
        }

        private void ResetCounters()
        {
            done = -1;

        }

        int done = 0;
        public override bool IsValid()
        {
            bool result = false;

            result = done == 1;

            return result;
        }

        public override void PrepareForNext()
        {

            DisplayName = "Merging Columns";
            ResetCounters();
            BusinessObject.IsBusy = true;

            BusinessObject.LoadCsvHeaderToMerger(BusinessObject.FilePath);
        
            // Set before InvalidateCommandsOnUI so the re-evaluated commands already see IsValid
            // as true.
            done = 1;
            InvalidateCommandsOnUI();
            BusinessObject.IsBusy = false;
        }

        public override void PrepareForPrevious()
        {
            return;
        }
    }
}
