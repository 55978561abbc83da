/*
 * Code-behind for a WPF window whose content is defined entirely in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard
{
    public partial class WizardWindow : Window
    {

        public WizardWindow()
        {
            // Builds the controls declared in XAML, so they exist only after this call.
            InitializeComponent();
        }

    }
}
