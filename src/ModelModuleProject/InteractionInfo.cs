/*
 * Bundles for wiring a command to confirmation dialogs. Each pairs a Prism DelegateCommand taking
 * a T argument with interaction requests and WPF trigger actions. InteractionInfo<T> holds one
 * request and one action, while InteractionInfo2<T> holds lists of each. Neither creates its
 * members, which stay null until assigned, and both are kept out of Entity Framework mapping.
 */
namespace VELRATOR.ModelModuleProject
{
	using Prism.Commands;
	using Prism.Events;
	using Prism.Interactivity.InteractionRequest;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Runtime.CompilerServices;
	using System.Windows.Interactivity;

	[NotMapped]
	public class InteractionInfo<T>
	{
		private DelegateCommand<T> command;
		public DelegateCommand<T> Command
		{
			get { return command; }
			set { command = value; }
		}

		/// <summary>
		/// The field is named confirmationRequest but is exposed as Interaction.
		/// </summary>
		private InteractionRequest<IConfirmation> confirmationRequest; 
		public InteractionRequest<IConfirmation> Interaction
		{
			get { return confirmationRequest; }
			set { confirmationRequest = value; }
		}

		/// <summary>
		/// The action can attach only to FrameworkElement-derived targets, because of its generic
		/// argument.
		/// </summary>
		private TriggerAction<System.Windows.FrameworkElement> triggerAction;
		public TriggerAction<System.Windows.FrameworkElement> TriggerAction
		{
			get { return triggerAction; }
			set { triggerAction = value; }
		}
	}

	[NotMapped]
	public class InteractionInfo2<T>
	{
		private DelegateCommand<T> command;
		public DelegateCommand<T> Command
		{
			get { return command; }
			set { command = value; }
		}

		/// <summary>
		/// The list is not created here; assign it before adding requests.
		/// </summary>
		private System.Collections.Generic.List<InteractionRequest<IConfirmation>> confirmationRequest;
		public System.Collections.Generic.List<InteractionRequest<IConfirmation>> Interactions
		{
			get { return confirmationRequest; }
			set { confirmationRequest = value; }
		}

		private System.Collections.Generic.List<TriggerAction<System.Windows.FrameworkElement>> triggerActions;
		/// <summary>
		/// The list starts null, like Interactions, and is never filled here.
		/// </summary>
		public System.Collections.Generic.List<TriggerAction<System.Windows.FrameworkElement>> TriggerActions
		{
			get { return triggerActions; }
			set { triggerActions = value; }
		}
	}
}
