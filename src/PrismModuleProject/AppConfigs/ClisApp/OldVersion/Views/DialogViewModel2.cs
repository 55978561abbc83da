/*
 * Backs the animal, sample and test dialogs. It receives validation errors through a Prism event
 * and enables saving only when no errors are reported. On save or cancel it marks the bound
 * confirmation and closes the window through a callback. The dialog actions set Notification and
 * FinishInteraction before showing the window.
 */
using Unity;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services;
using System;
using System.Windows.Input;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    public class DialogViewModel2 : BindableBase, IInteractionRequestAware
    {
        private IConfirmation notification;
        private IEventAggregator eventAggregator;
        public LabValidationErrors Errors
        {
            get
            {
                return errors;
            }
            set
            {

                SetProperty(ref errors, value);
            }
        }

        private LabValidationErrors errors;

        public DialogViewModel2(IUnityContainer container)
        {
            this.eventAggregator = container.Resolve<IEventAggregator>();
            // Each payload is cast to LabValidationErrors, so publishers must send that type or
            // null. The handler runs on the UI thread and re-queries SaveCommand so the Save
            // button follows the latest errors.
            eventAggregator.GetEvent<RefreshCommand>().Subscribe(
                (obj => {
                    Errors = (LabValidationErrors)obj;
                    ((DelegateCommand)SaveCommand).RaiseCanExecuteChanged();
                }), ThreadOption.UIThread, true);

            // CanSave is evaluated again whenever the command re-queries, including after each
            // error update received above.
            this.SaveCommand = new DelegateCommand(Accept, () => CanSave());
            this.CancelCommand = new DelegateCommand(Cancel);
            
        }

        /// <summary>
        /// 检验是否通过。
        /// </summary>
        /// <returns></returns>
        private bool CanSave()
        {
            // Saving is allowed only after errors have arrived and both messages are null or
            // empty. For example, AnimalError "" with SampleError "x" falls through to false.
            if (Errors is null)
            {
                return false;
            }
            else if (Errors.AnimalError == null || Errors.AnimalError == "")
            {
                if (Errors.SampleError == null || Errors.SampleError == "")
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// Gets the finish interaction.
        /// </summary>
        /// <value>The finish interaction.</value>
        private Action finishInteraction;
        public Action FinishInteraction
        {
            get => finishInteraction;
            set => finishInteraction = value;
        }

        /// <summary>
        /// Gets the notification.
        /// </summary>
        /// <value>The notification.</value>
        public INotification Notification
        {
            get
            {
                return notification;
            }

            set
            {
                // A value that is not an IConfirmation throws InvalidCastException here, so only
                // confirmations can be assigned.
                this.notification = (IConfirmation)value;
                this.OnPropertyChanged(() => Notification);
            }
        }

        /// <summary>
        /// Gets the command that accepts the dialog.
        /// </summary>
        /// <value>The command that accepts the dialog.</value>
        public ICommand SaveCommand { get => saveCommand; private set => saveCommand = value; }
        private ICommand saveCommand;

        /// <summary>
        /// Gets the command that cancels the dialog.
        /// </summary>
        /// <value>The command that cancels the dialog.</value>
        public ICommand CancelCommand { get => cancelCommand; private set => cancelCommand = value; }
        private ICommand cancelCommand;

        public void Accept()
        {
            if (notification != null)
            {
                notification.Confirmed = true;
            }

            // FinishInteraction must be set before Accept or Cancel runs, because it is called
            // directly. Cancel below keeps the same order: it sets Confirmed first, then closes.
            this.FinishInteraction();
        }

        public void Cancel()
        {
            if (notification != null)
            {
                notification.Confirmed = false;
            }

            this.FinishInteraction();
        }
    }
}
