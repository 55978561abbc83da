/*
 * Backs a dialog raised through a Prism interaction request. Prism supplies Notification and
 * FinishInteraction. Save and Cancel record the outcome on the confirmation and then close the
 * interaction.
 */
namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog
{
	using Prism.Commands;
	using Prism.Interactivity.InteractionRequest;
	using Prism.Mvvm;
	using System;
	using System.Windows.Input;

	//INFO: Used to show interaction for custom closing.
	public class DialogViewModel : BindableBase, IInteractionRequestAware
	{
		private IConfirmation notification;
		private Action finishInteraction;

		public Action FinishInteraction
		{
			get { return finishInteraction; }
			set { finishInteraction = value; }
		}

		public INotification Notification
		{
			get { return notification; }
			// The cast throws if the assigned notification does not implement IConfirmation.
			set { notification = (IConfirmation) value; OnPropertyChanged(() => Notification); }
		}

		private ICommand saveCommand;
		public ICommand SaveCommand
		{
			get { return saveCommand; }
			private set { saveCommand = value; }
		}

		public DialogViewModel()
		{
			// CanSave returns true, so the Save command is always enabled.
			SaveCommand = new DelegateCommand(Accept, () => CanSave());
			CancelCommand = new DelegateCommand(Cancel);
		}

		private bool CanSave()
		{
			return true;
		}

		private ICommand cancelCommand;
		public ICommand CancelCommand
		{
			get { return cancelCommand; }
			private set { cancelCommand = value; }
		}

		public void Accept()
		{
			if (notification != null)
			{
				notification.Confirmed = true;
			}
			// FinishInteraction is called without a null check, so it must be set before Accept
			// runs.
			FinishInteraction();
		}

		public void Cancel()
		{
			// With no notification the outcome is simply not recorded, but the interaction still
			// finishes.
			if (notification != null)
			{
				notification.Confirmed = false;
			}
			FinishInteraction();
		}

		private bool saveOnEnter;
		public bool SaveOnEnter
		{
			get { return saveOnEnter; }
			set { saveOnEnter = value; }
		}
	}
}
