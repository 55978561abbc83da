using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Import
{
    /// <summary>
    /// Interaction logic for MergeColumnPageView.xaml
    /// </summary>
    public partial class MergeColumnPageView : UserControl
    {
        /// <summary>
        /// Only InitializeComponent runs, and the markup defines no controls.
        /// </summary>
        public MergeColumnPageView()
        {
            InitializeComponent();
        }
    }
}
