using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Dictionaries
{
    /// <summary>
    /// Logika interakcji dla klasy Step1.xaml
    /// </summary>
    public partial class Step1 : UserControl
    {
        public Step1()
        {
            // InitializeComponent loads the XAML and must run before named elements are used.
            InitializeComponent();
        }
    }
}
