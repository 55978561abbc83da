using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
	public partial class ConfirmationPopup : UserControl
	{
		/// <summary>
		/// ctor
		/// </summary>
		public ConfirmationPopup()
		{
			// Only loads the XAML, an empty grid.
			this.InitializeComponent();
		}
	}
}
