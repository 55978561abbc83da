namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Reads the import file; the page is valid once it was read.
    /// </summary>
    public partial class ReadFilePageView : UserControl
    {
        public ReadFilePageView()
        {
            InitializeComponent();
        }
    }
}
