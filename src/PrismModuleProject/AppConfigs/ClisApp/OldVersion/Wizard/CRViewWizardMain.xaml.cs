using System.Windows.Controls;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard
{
    /// <summary>
    /// The import wizard's pages and its Back/Next/Cancel: in the wizard window, whose view model
    /// it shows, or in the modal region, where its view model comes with it and the controller
    /// reads it back from DataContext.
    /// </summary>
    public partial class CRViewWizardMain : UserControl
    {
        public CRViewWizardMain()
        {
            InitializeComponent();
        }

        public CRViewWizardMain(WizardMainViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
