using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Import
{
    /// <summary>
    /// Interaction logic for AnimalDictionariesPageView.xaml
    /// </summary>
    public partial class AnimalDictionariesPageView : UserControl
    {
        /// <summary>
        /// The markup binds the dictionaries page (DictionariesPageViewModel). The constructor does
        /// nothing beyond InitializeComponent.
        /// </summary>
        public AnimalDictionariesPageView()
        {
            InitializeComponent();
        }
    }
}
