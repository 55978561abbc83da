using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Import
{
    /// <summary>
    /// Logika interakcji dla klasy ReadFilePageView.xaml
    /// </summary>
    public partial class ReadFilePageView : UserControl
    {
        public ReadFilePageView()
        {
            // InitializeComponent loads the XAML and must run before named elements are used.
            InitializeComponent();
        }
    }
}
