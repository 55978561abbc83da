using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Dictionaries
{
    /// <summary>
    /// Logika interakcji dla klasy Race.xaml
    /// </summary>
    public partial class Race : UserControl
    {
        public Race()
        {
            // InitializeComponent loads the XAML and must run before named elements are used.
            InitializeComponent();
        }
    }
}
