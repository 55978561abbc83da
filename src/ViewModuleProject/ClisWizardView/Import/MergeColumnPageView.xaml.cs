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
        /// Only InitializeComponent runs; the markup binds the merge columns and command.
        /// </summary>
        public MergeColumnPageView()
        {
            InitializeComponent();
        }
    }
}
