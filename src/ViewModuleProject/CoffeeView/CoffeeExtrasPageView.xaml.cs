/*
 * WPF user control code-behind; all of its content comes from the paired XAML markup.
 */
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.CoffeeView
{
    public partial class CoffeeExtrasPageView : UserControl
	{
		public CoffeeExtrasPageView()
		{
			this.InitializeComponent();
        }
    }
}
