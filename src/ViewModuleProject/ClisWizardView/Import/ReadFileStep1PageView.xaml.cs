using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Import
{
    /// <summary>
    /// Interaction logic for ReadFileStep1PageView.xaml
    /// </summary>
    public partial class ReadFileStep1PageView : UserControl
    {
        /// <summary>
        /// The markup's DatePicker MyDatePicker sets the admission date (MasterDate); there is no
        /// code-behind logic.
        /// </summary>
        public ReadFileStep1PageView()
        {
            InitializeComponent();
        }

    }
}
