/*
 * User control showing a single string exposed as the Item dependency property, which XAML can
 * bind or style.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableStatus.DataTrigger
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Represents a visual UI component.
	/// </summary>
	public partial class SingleItemStatusView : UserControl
	{
		public SingleItemStatusView()
		{
			InitializeComponent();
			// Pointing only LayoutRoot at the control lets inner bindings reach Item, while the
			// control's own DataContext stays free for its host's bindings.
			LayoutRoot.DataContext = this;
		}

		public static readonly DependencyProperty ItemProperty =
			DependencyProperty.Register("Item", typeof(string), typeof(SingleItemStatusView));

		public string Item
		{
			get { return (string)GetValue(ItemProperty); }
			set { SetValue(ItemProperty, value); }
		}
	}
}
