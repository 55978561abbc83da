using System.Windows.Controls;
using System.Windows.Interactivity;

namespace VELRATOR.GraphicsModuleProject.Wpf
{
	public partial class ConfirmationPopup : UserControl
	{
		/// <summary>
		/// ctor
		/// </summary>
		public ConfirmationPopup()
		{
			// Loads the XAML, which gives the control its ConfirmationPopupViewModel; the view
			// model's request opens the confirmation window (ConfirmationPopupAction).
			this.InitializeComponent();
			var trigger = new EventTrigger { EventName = "Raised", SourceObject = ((ConfirmationPopupViewModel)this.DataContext).ConfirmationPopupViewRequest };
			trigger.Actions.Add(new ConfirmationPopupAction());
			trigger.Attach(this);
		}
	}
}
