using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Dictionaries
{
    /// <summary>
    /// Logika interakcji dla klasy Breeder.xaml
    /// </summary>
    public partial class Breeder : UserControl
    {
        public Breeder()
        {
            // InitializeComponent loads the XAML and must run before named elements are used.
            InitializeComponent();
        }
    }
}
