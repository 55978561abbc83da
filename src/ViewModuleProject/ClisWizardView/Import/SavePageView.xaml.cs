using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Import
{
    /// <summary>
    /// Interaction logic for SavePageView.xaml
    /// </summary>
    public partial class SavePageView : UserControl
    {
        /// <summary>
        /// The markup shows the save summary; the DataContext comes from the hosting element.
        /// </summary>
        public SavePageView()
        {
            InitializeComponent();
        }
    }
}
