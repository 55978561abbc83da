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
        /// Its markup is empty, and the constructor only loads the XAML.
        /// </summary>
        public ReadFileStep3PageView()
        {
            InitializeComponent();
        }
    }
}
