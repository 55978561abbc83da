/*
 * Turns a chosen dialog kind into a PopupViewCommand that opens a "new Animal", "new Sample" or
 * "new Test" popup. Initialize binds the command to one of three Raise methods. When the command
 * runs, that method resets the matching confirmation service and raises it through the shared
 * PopupViewRequest. The callback then saves the confirmed entity through the matching database
 * operation service and records the outcome in InteractionResultMessage. The view binds to
 * PopupViewRequest and PopupViewCommand, so Initialize must run before the command is used.
 */
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using System.Windows.Input;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class NewDialogsService : INewDialogsService
    {
        #region Initialization
        /// <summary>
        /// The three confirmation fields share one interface type and differ only in the instance
        /// the container supplies. Each instance is reused for every popup of its kind, so its
        /// Initialization call must reset it before each raise.
        /// </summary>
        private IDialogConfirmationService<Animal, Sample, Test> animalDialogConfirmationService;
        private IDialogConfirmationService<Animal, Sample, Test> sampleDialogConfirmationService;
        private IDialogConfirmationService<Animal, Sample, Test> testDialogConfirmationService;
        private IDatabaseOperationService<Animal> animalDatabaseOperationService;
        private IDatabaseOperationService<Sample> sampleDatabaseOperationService;
        private IDatabaseOperationService<Test> testDatabaseOperationService;
        private ISharedScaffoldingService scaffoldingService;
        /// <summary>
        /// Outcome text written by the popup callbacks: emptied when a popup opens, then set to the
        /// chosen entity or the cancel notice.
        /// </summary>
        private string InteractionResultMessage;
        private InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>> popupViewRequest;
        /// <summary>
        /// Null until Initialize matches one of the three dialog kinds.
        /// </summary>
        private ICommand popupViewCommand;
        public NewDialogsService(
            // The parameters are automatically populated
            IDialogConfirmationService<Animal, Sample, Test> animalDialogConfirmationService,
            IDialogConfirmationService<Animal, Sample, Test> sampleDialogConfirmationService,
            IDialogConfirmationService<Animal, Sample, Test> testDialogConfirmationService,
            IDatabaseOperationService<Animal> animalDatabaseOperationService,
            IDatabaseOperationService<Sample> sampleDatabaseOperationService,
            IDatabaseOperationService<Test> testDatabaseOperationService,
            ISharedScaffoldingService scaffoldingService)
        {
            #region "Set the fields from the parameters"
            this.animalDialogConfirmationService = animalDialogConfirmationService;
            this.sampleDialogConfirmationService = sampleDialogConfirmationService;
            this.testDialogConfirmationService = testDialogConfirmationService;
            this.animalDatabaseOperationService = animalDatabaseOperationService;
            this.sampleDatabaseOperationService = sampleDatabaseOperationService;
            this.testDatabaseOperationService = testDatabaseOperationService;
            this.scaffoldingService = scaffoldingService;
            #endregion
            // Created here so PopupViewRequest is not null when the view binds to it, even before
            // Initialize runs.
            popupViewRequest = new InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>>();
        }
        private void RaiseNewAnimalPopupView()
        {
            // Order matters: Initialization rebuilds the entity from the current selection before
            // the title is set and the popup is raised, so each popup starts with fresh data.
            scaffoldingService.TryCatch_Timer(() =>
            {
                this.InteractionResultMessage = "";
                IDialogConfirmationService<Animal, Sample, Test> confirmation = animalDialogConfirmationService;
                confirmation.Initialization();
                confirmation.Title = "New Animal";
                this.popupViewRequest.Raise(confirmation,
                    returned =>
                    {
                        // The callback gets the confirmation object back. The Animal is saved only
                        // if the dialog was confirmed and still holds an Animal. A dialog closed
                        // unconfirmed, or one with a null Animal, takes the cancel branch and
                        // nothing is written.
                        if (returned != null && returned.Confirmed && returned.Animal != null)
                        {
                            this.InteractionResultMessage = "The user selected: " + returned.Animal;
                            IDatabaseOperationService<Animal> databaseOperation = animalDatabaseOperationService;
                            databaseOperation.SaveRecord(returned.Animal);
                        }
                        else
                        {
                            this.InteractionResultMessage = "The user cancelled the operation.";
                        }
                    });
            }, "RaisePopupView");
        }
        private void RaiseNewSamplePopupView()
        {
            scaffoldingService.TryCatch_Timer(() =>
            {
                this.InteractionResultMessage = "";
                //Sample model cannot be ready here because selection value may change later
                IDialogConfirmationService<Animal, Sample, Test> confirmation = sampleDialogConfirmationService;
                confirmation.Initialization();
                confirmation.Title = "New Sample";
                this.popupViewRequest.Raise(confirmation,
                    returned =>
                    {
                        // Same rule as the animal popup: a Sample is saved only if the dialog was
                        // confirmed and the Sample is not null.
                        if (returned != null && returned.Confirmed && returned.Sample != null)
                        {
                            this.InteractionResultMessage = "The user selected: " + returned.Sample;
                            IDatabaseOperationService<Sample> databaseOperation = sampleDatabaseOperationService;
                            databaseOperation.SaveRecord(returned.Sample);
                        }
                        else
                        {
                            this.InteractionResultMessage = "The user cancelled the operation.";
                        }
                    });
            }, "RaisePopupView");
        }
        private void RaiseNewTestPopupView()
        {
            // Same steps as the other two Raise methods, but called directly rather than through
            // TryCatch_Timer. An exception from Initialization, Raise or SaveRecord reaches
            // whoever executed the command.
            this.InteractionResultMessage = "";
            IDialogConfirmationService<Animal, Sample, Test> confirmation = testDialogConfirmationService;
            confirmation.Initialization();
            confirmation.Title = "New Test";
            this.popupViewRequest.Raise(confirmation,
                returned =>
                {
                    if (returned != null && returned.Confirmed && returned.Test != null)
                    {
                        this.InteractionResultMessage = "The user selected: " + returned.Test;
                        IDatabaseOperationService<Test> databaseOperation = testDatabaseOperationService;
                        databaseOperation.SaveRecord(returned.Test);
                    }
                    else
                    {
                        this.InteractionResultMessage = "The user cancelled the operation.";
                    }
                });
        }
        #endregion Initialization

        #region Properties
        /// <summary>
        /// The Raise methods read the backing field when they run, so a replacement request takes
        /// effect from the next popup.
        /// </summary>
        public InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>> PopupViewRequest
        {
            get
            {
                return this.popupViewRequest;
            }
            set
            {
                this.popupViewRequest = value;
            }
        }

        public ICommand PopupViewCommand
        {
            get
            {
                return this.popupViewCommand;
            }
            set
            {
                this.popupViewCommand = value;
            }
        }
        #endregion Properties
        #region Methods
        /// <summary>
        /// Each call builds a new DelegateCommand with no can-execute check, replacing the previous
        /// command. For example, Initialize(NewDialogEnum.NewSample) makes the command open the
        /// "New Sample" popup and save through the sample database service. Any other value leaves
        /// the current command unchanged.
        /// </summary>
        public void Initialize(NewDialogEnum dialogType)
        {
            switch (dialogType)
            {
                case NewDialogEnum.NewAnimal:
                    PopupViewCommand = new DelegateCommand(RaiseNewAnimalPopupView);
                    break;
                case NewDialogEnum.NewSample:
                    PopupViewCommand = new DelegateCommand(RaiseNewSamplePopupView);
                    break;
                case NewDialogEnum.NewTest:
                    PopupViewCommand = new DelegateCommand(RaiseNewTestPopupView);
                    break;
                default:
                    break;
            }
        }
        #endregion Methods
    }
}
