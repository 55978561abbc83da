using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard.Views
{
    /// <summary>
    /// Interaction logic for WizardView.xaml
    /// </summary>
    public partial class WizardView : UserControl
    {
        public WizardView()
        {
            // InitializeComponent builds the XAML tree, so LoadingAdorner exists only after this
            // call.
            InitializeComponent();
        }
    }
}
