/*
 * WPF user control whose constructor only loads the elements declared in its XAML.
 */
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.CoffeeView
{
    public partial class WelcomePageView : UserControl {
        public WelcomePageView() {
            InitializeComponent();
        }
    }
}
