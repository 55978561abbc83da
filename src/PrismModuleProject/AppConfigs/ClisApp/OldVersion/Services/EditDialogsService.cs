/*
 * Opens edit dialogs for animals, samples and tests and saves what the user confirms. Initialize
 * picks which of three raise methods PopupViewCommand runs, so it must be called before the
 * command is used. Each raise method initializes the matching confirmation service, sets its title
 * and raises the shared PopupViewRequest with it. On a confirmed result that carries an edited
 * entity, it passes the original and the edited entity to the matching database operation service.
 * The animal dialog also sets the animal's Sex from the dialog's sex selection before saving.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using System.Linq;
using System.Windows.Input;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class EditDialogsService : IEditDialogsService
    {
        /// <summary>
        /// All three share one interface type, so which instance fills each field depends only on
        /// the constructor's parameter order.
        /// </summary>
        IDialogConfirmationService<Animal, Sample, Test> animalDialogConfirmationService;
        IDialogConfirmationService<Animal, Sample, Test> sampleDialogConfirmationService;
        IDialogConfirmationService<Animal, Sample, Test> testDialogConfirmationService;

        IDatabaseOperationService<Animal> animalDatabaseOperationService;
        IDatabaseOperationService<Sample> sampleDatabaseOperationService;
        IDatabaseOperationService<Test> testDatabaseOperationService;

        ISharedScaffoldingService scaffoldingService;
        IDictionariesService dictionariesService;

        /// <summary>
        /// Cleared at the start of each raise and set to a selection or cancel text when the dialog
        /// closes.
        /// </summary>
        string InteractionResultMessage;
        /// <summary>
        /// One request serves all three dialogs; its Raise call hands the confirmation service to
        /// the popup and calls back with it when the popup closes.
        /// </summary>
        public InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>> PopupViewRequest { get; set; }
        public ICommand PopupViewCommand { get; set; }

        public EditDialogsService(
            IDialogConfirmationService<Animal, Sample, Test> animalDialogConfirmationService,
            IDialogConfirmationService<Animal, Sample, Test> sampleDialogConfirmationService,
            IDialogConfirmationService<Animal, Sample, Test> testDialogConfirmationService,
            IDatabaseOperationService<Animal> animalDatabaseOperationService,
            IDatabaseOperationService<Sample> sampleDatabaseOperationService,
            IDatabaseOperationService<Test> testDatabaseOperationService,
            ISharedScaffoldingService scaffoldingService,
            IDictionariesService dictionariesService
            )
        {
            this.animalDialogConfirmationService = animalDialogConfirmationService;
            this.sampleDialogConfirmationService = sampleDialogConfirmationService;
            this.testDialogConfirmationService = testDialogConfirmationService;
            this.animalDatabaseOperationService = animalDatabaseOperationService;
            this.sampleDatabaseOperationService = sampleDatabaseOperationService;
            this.testDatabaseOperationService = testDatabaseOperationService;

            this.scaffoldingService = scaffoldingService;
            this.dictionariesService = dictionariesService;

            // PopupViewCommand is still null at this point and stays so until Initialize assigns
            // it.
            PopupViewRequest = new InteractionRequest<IDialogConfirmationService<Animal, Sample, Test>>();
        }


        public void Initialize(EditDialogEnum dialogType)
        {
            //  Custom PopupRequest
            switch (dialogType)
            {
                case EditDialogEnum.EditAnimal:
                    PopupViewCommand = new DelegateCommand(RaiseEditAnimalPopupView);
                    break;
                case EditDialogEnum.EditSample:
                    PopupViewCommand = new DelegateCommand(RaiseEditSamplePopupView);
                    break;
                case EditDialogEnum.EditTest:
                    PopupViewCommand = new DelegateCommand(RaiseEditTestPopupView);
                    break;
            }
        }

        void RaiseEditTestPopupView()
        {
            scaffoldingService.TryCatch_Timer(() =>
            {
                InteractionResultMessage = "";
                // The injected instance is reused, so every opening reinitializes the same object
                // from the current selection.
                var returned = testDialogConfirmationService;
                // Runs before Raise so the dialog shows the current selection.
                returned.Initialization();
                returned.Title = "Edit Test";
                PopupViewRequest.Raise(returned, r =>
                {
                    // A null result, an unconfirmed dialog or a missing edited test all count as
                    // cancelled, and nothing is written.
                    if (r != null && r.Confirmed && r.Test != null)
                    {
                        InteractionResultMessage = "The user selected: " + r.Test;
                        var temp = testDatabaseOperationService;
                        // Receives the untouched original and the edited copy.
                        temp.UpdateRecord(r.TestOriginal, r.Test);
                    }
                    else
                    {
                        InteractionResultMessage = "The user cancelled the operation.";
                    }
                });
            }, "RaiseEditTestPopupView");
        }
        void RaiseEditSamplePopupView()
        {
            scaffoldingService.TryCatch_Timer(() =>
            {
                InteractionResultMessage = "";
                var returned = sampleDialogConfirmationService;
                returned.Initialization();
                returned.Title = "Edit Sample";
                PopupViewRequest.Raise(returned, r =>
                {
                    // Same rule as the test dialog: unless it is confirmed with a sample present,
                    // the dialog counts as cancelled.
                    if (r != null && r.Confirmed && r.Sample != null)
                    {
                        InteractionResultMessage = "The user selected: " + r.Sample;
                        var temp = sampleDatabaseOperationService;
                        temp.UpdateRecord(r.SampleOriginal, r.Sample);
                    }
                    else
                    {
                        InteractionResultMessage = "The user cancelled the operation.";
                    }
                });
            }, "RaiseEditSamplePopupView");
        }
        void RaiseEditAnimalPopupView()
        {

            scaffoldingService.TryCatch_Timer(() =>
            {
                InteractionResultMessage = "";
                var returned = animalDialogConfirmationService;
                returned.Initialization();
                returned.Title = "Edit Animal";
                PopupViewRequest.Raise(returned, r =>
                {
                    if (r != null && r.Confirmed && r.Animal != null)
                    {
                        InteractionResultMessage = "The user selected: " + r.Animal;
                        var temp = animalDatabaseOperationService;

                        // Sex is resolved before the update by matching the ToString text of
                        // SexSelection to the Name of a Sexes entry. If SexSelection reads "Male",
                        // the entry named "Male" is used; with no match, Sex becomes null.
                        r.Animal.Sex = dictionariesService.Sexes.FirstOrDefault(s => s.Name == r.SexSelection.ToString());
                        temp.UpdateRecord(r.AnimalOriginal, r.Animal);
                    }
                    else
                    {
                        InteractionResultMessage = "The user cancelled the operation.";
                    }
                });
            }, "RaiseEditAnimalPopupView");
        }
    }
}
