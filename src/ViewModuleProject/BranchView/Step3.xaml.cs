using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.BranchView
{
    /// <summary>
    /// Logika interakcji dla klasy Step3.xaml
    /// </summary>
    public partial class Step3 : UserControl
    {
        public Step3()
        {
            // InitializeComponent loads the XAML and must run before named elements are used.
            InitializeComponent();
        }
    }
}
