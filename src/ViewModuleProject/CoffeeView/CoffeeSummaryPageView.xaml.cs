/*
 * WPF user control with no logic of its own; InitializeComponent loads its XAML layout.
 */
using System.Windows.Controls;
namespace VELRATOR.ViewModuleProject.CoffeeView
{
    public partial class CoffeeSummaryPageView : UserControl
	{
        public CoffeeSummaryPageView() {
            InitializeComponent();
        }
    }
}
