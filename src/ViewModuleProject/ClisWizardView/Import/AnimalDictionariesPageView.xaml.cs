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
        /// Empty page markup. The constructor does nothing beyond InitializeComponent.
        /// </summary>
        public AnimalDictionariesPageView()
        {
            InitializeComponent();
        }
    }
}
