using System.Windows.Controls;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard
{
    /// <summary>
    /// The import wizard shown in the modal region: its view model comes with it, so the
    /// controller reads it back from DataContext.
    /// </summary>
    public partial class CRViewWizardMain : UserControl
    {
        public CRViewWizardMain(WizardMainViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
