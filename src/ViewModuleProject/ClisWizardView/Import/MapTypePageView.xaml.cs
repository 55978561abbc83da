using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Import {
    public partial class MapTypePageView : UserControl {
        public MapTypePageView() {
            // Loads the paired XAML layout; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
