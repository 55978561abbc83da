using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Import
{
    /// <summary>
    /// Interaction logic for ReadFileStep3PageView.xaml
    /// </summary>
    public partial class ReadFileStep3PageView : UserControl
    {
        /// <summary>
        /// The constructor only loads the XAML, which binds ReadFileStep3PageViewModel.
        /// </summary>
        public ReadFileStep3PageView()
        {
            InitializeComponent();
        }
    }
}
