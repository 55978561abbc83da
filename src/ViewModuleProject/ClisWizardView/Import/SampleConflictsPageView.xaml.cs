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
        /// The constructor only loads XAML, which binds the sample decisions.
        /// </summary>
        public SampleConflictsPageView()
        {
            InitializeComponent();
        }
    }
}
