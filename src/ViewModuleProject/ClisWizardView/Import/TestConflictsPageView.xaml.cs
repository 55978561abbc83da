using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Import
{
    /// <summary>
    /// Interaction logic for TestConflictsPageView.xaml
    /// </summary>
    public partial class TestConflictsPageView : UserControl
    {
        /// <summary>
        /// The markup binds the test decisions. The DataContext is inherited from the hosting
        /// element.
        /// </summary>
        public TestConflictsPageView()
        {
            InitializeComponent();
        }
    }
}
