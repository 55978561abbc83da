namespace   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using   VELRATOR.ModelModuleProject.ClisModel;
    using   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
    using   VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
    using   VELRATOR.ServicesModuleProject.Interfaces;
    using   Unity;
    using   Prism.Commands;
    using   Prism.Logging;
    using   System.Windows;
    using   System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SampleSheetDataView.xaml
    /// </summary>
    public partial class SampleSheetDataView : UserControl
    {
        /// <summary>
        /// Only loads the markup; no logic lives in this code-behind.
        /// </summary>
        public SampleSheetDataView()
        {
            InitializeComponent();
        }
    }
}
