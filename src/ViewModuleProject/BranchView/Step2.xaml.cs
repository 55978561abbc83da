using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.BranchView
{
    /// <summary>
    /// Logika interakcji dla klasy Step2.xaml
    /// </summary>
    public partial class Step2 : UserControl
    {
        public Step2()
        {
            // InitializeComponent loads the XAML and must run before named elements are used.
            InitializeComponent();
        }
    }
}
