/*
 * Defines dialog actions for persons. The base class fixes the window at 370 by 470. The input
 * action shows a modal CustomizableDialog for the Person held in a Confirmation, then calls the
 * interaction callback once that window closes.
 */
using Prism.Interactivity.InteractionRequest;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.CustomizableDialog.NotMandatoryInterfaces;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using System;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
	public abstract class PersonDialogAction : DialogAction
	{
		public override void SetFixedSize()
		{
			Width = 370;
			Height = 470;
		}
	}

	public class PersonInputDialogAction : PersonDialogAction
	{
		protected override void Invoke(object parameter)
		{
			// For any other parameter or context type, Invoke does nothing and the callback is
			// never called.
			if ((parameter as InteractionRequestedEventArgs) is InteractionRequestedEventArgs args)
			{
				if ((args.Context as Confirmation) is Confirmation confirmation)
				{
					Person.GetAll();
					Expertise.GetAll();

					Person person = (Person)confirmation.Content;
					var dialog = new CustomizableDialog();
					dialog.Initialize<Person, Address, Institution, object>(SIGlobal.Container, person, DialogType.New, true);
					this.CreateWindow(dialog, "Nowa Osoba");
					var viewModel = (DialogViewModel)dialog.DataContext;
					viewModel.Notification = confirmation;
					// Closing the window here fires the Closed handler below, and that handler
					// sends the result back.
					viewModel.FinishInteraction = () => { win.Close(); };

					EventHandler closeHandler = null;
					closeHandler = (_, __) =>
					{
						// The handler unsubscribes before calling back, so the callback runs once
						// per window.
						win.Closed -= closeHandler;
						args.Callback();
					};
					win.Closed += closeHandler;
					// ShowDialog blocks until the window closes, so the callback has finished
					// before Invoke returns.
					win.ShowDialog();
				}
			}
		}
	}
}
