namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The samples read; those without an admission date get the one chosen here when the page is left.
    /// </summary>
    public partial class ChoseAdmissionDateView : UserControl
    {
        public ChoseAdmissionDateView()
        {
            InitializeComponent();
        }
    }
}
