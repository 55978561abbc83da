using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Import
{
    /// <summary>
    /// Interaction logic for SampleConflictsPageView.xaml
    /// </summary>
    public partial class SampleConflictsPageView : UserControl
    {
        /// <summary>
        /// The constructor only loads XAML, and the markup has no content.
        /// </summary>
        public SampleConflictsPageView()
        {
            InitializeComponent();
        }
    }
}
