/*
 * Code-behind for the sample-sheet header view, which does nothing but load its XAML.
 */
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
    /// Interaction logic for SampleSheetHeaderView.xaml
    /// </summary>
    public partial class SampleSheetHeaderView : UserControl
    {
        /// <summary>
        /// InitializeComponent builds the controls declared in the markup, so it must run before
        /// any named element of the view is touched.
        /// </summary>
        public SampleSheetHeaderView()
        {
            InitializeComponent();
        }
    }
}
