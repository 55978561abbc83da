/*
 * Prepares the confirmation model for a new-sample popup from the currently selected animal.
 * Initialization runs each time the popup is raised. It replaces Sample with a fresh one and
 * copies in the selected animal and its ids. It then gets the next lab number from an
 * ISampleModelService resolved from the container and sets the initial status from the dictionary.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Unity;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class NewSampleNotification : ConfirmationAbstract, IDialogConfirmationService<Animal, Sample, Test>
    {
        #region Constructor
        public NewSampleNotification(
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
            sharedScaffoldingService.TryCatch_Timer(() =>
            {
                this.Sample = new Sample();
                Animal = selection.SelectedAnimal;
                // With no animal selected, Animal is null here and reading IdStr throws inside the
                // wrapped block.
                AnimalId = Animal.IdStr;
                this.Sample.AnimalId = selection.SelectedAnimal.Id;
                var sampleModelService = container.Resolve<ISampleModelService>();
                // For example, if NextLabNr2 returns 42, the lab number becomes SPG42, which is
                // also copied to SampleId.
                this.Sample.LabNr = "SPG" + sampleModelService.NextLabNr2();
                SampleId = Sample.LabNr;
                // FirstOrDefault leaves SampleStatus null when no dictionary status has the
                // new-sample header name.
                Sample.SampleStatus = Dictionary.SampleStatus.Where(s => s.Name == Sample.Headers.Status.NewSample).FirstOrDefault();
            }, "NewSampleNotification ctr");
        }
        #endregion Methods
    }
}
