namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The import's last page; Next closes the wizard.
    /// </summary>
    public partial class SummaryPageView : UserControl
    {
        public SummaryPageView()
        {
            InitializeComponent();
        }
    }
}
