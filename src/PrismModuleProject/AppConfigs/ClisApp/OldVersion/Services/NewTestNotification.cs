/*
 * Prepares the confirmation model for a new-test popup from the currently selected sample.
 * Initialization runs each time the popup is raised. It takes the animal and sample from the
 * selection and gets the next test number from an ITestModelService resolved from the container.
 * It then builds a fresh Test linked to the selected sample's Id.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Unity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class NewTestNotification : ConfirmationAbstract, IDialogConfirmationService<Animal, Sample, Test>
    {
        #region Constructor
        public NewTestNotification(
            IUnityContainer container,
            ISelectionGenericNonGenericBridge selection,
            IDictionariesService dictionariesService,
            ISharedScaffoldingService sharedScaffoldingService,
            IHeaderService headersService,
            ILabDialogValidationService labDialogValidationService) : base(container, selection, dictionariesService, sharedScaffoldingService, 
                                                                                headersService, labDialogValidationService)
        {}
        #endregion
        #region Methods
        public void Initialization()
        {
            // Cleared outside the wrapped block, so if that block stops before a new Test is
            // built, Test stays null rather than keeping the previous test. The caller's non-null
            // check then saves nothing.
            this.Test = null;
            sharedScaffoldingService.TryCatch_Timer(() =>
            {
                Animal = selection.SelectedSample.Animal;
                AnimalId = Animal.IdStr;
                Sample = selection.SelectedSample;
                SampleId = Sample.LabNr;
                this.Test = new Test();
                var testModelService = container.Resolve<ITestModelService>();
                // For example, if NextTestNr2 returns 7, the test id becomes T7, which is also
                // copied to TestId.
                this.Test.TestId = "T" + testModelService.NextTestNr2();
                this.Test.SampleId = selection.SelectedSample.Id;
                TestId = this.Test.TestId;
            }, "NewTestNotification ctr");
        }
        #endregion Methods
    }
}
