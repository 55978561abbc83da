using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.ClisWizardView.Dictionaries
{
    /// <summary>
    /// Logika interakcji dla klasy Finish.xaml
    /// </summary>
    public partial class Finish : UserControl
    {
        public Finish()
        {
            // Shares the name Finish with a branch page; only the namespaces differ.
            InitializeComponent();
        }
    }
}
