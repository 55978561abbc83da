/*
 * Specializes the generic delete dialog for samples. The list to delete is the multi-selection
 * service's SelectedSamples. Before the sample confirmation popup is published, the first sample's
 * tests may be handed to the separate test delete service. In that case the popup is held back
 * until that service calls FinishCallback.
 */
using Prism.Events;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;
using System.Linq;
using System.Collections.Generic;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class DeleteDialogGenericSampleService : DeleteDialogGenericService<Sample>
    {
        private IDeleteDialogsService testDeleteService;

        public DeleteDialogGenericSampleService(IEventAggregator eventAggregator,
            IDeleteDialogsService testDeleteService,
            IMultiSelectionService collectiveSelService,
            IDatabaseOperationService<Sample> dbOperationService,
            ISharedScaffoldingService sharedService)
            :base( eventAggregator, collectiveSelService, dbOperationService, sharedService )
        {
            this.testDeleteService = testDeleteService;
        }

        protected override List<Sample> GetListToDelete ()
        {
            return collectiveSelService.SelectedSamples;
        }

        protected override void PopUpDecisionView(dynamic viewModel)
        {
            // The confirmation content is cast to a sample list. Only its first entry is checked,
            // so an empty list or a null first entry publishes no popup at all.
            var deletedList = ((List<Sample>)viewModel.Confirmation.Content);
            var deletedSample = deletedList.FirstOrDefault();
			
            if (deletedSample != null)
            {
                // When IsToDecideNext returns true for the sample's tests, the test deletion runs
                // first. Otherwise the popup is published straight away.
                if (IsToDecideNext(deletedSample.Tests.ToList()))
				{
					// Select the related tests so they are deleted together with the sample
                    collectiveSelService.SelectedTests = deletedSample.Tests;
					// Setting the callback before DeleteList makes the sample popup appear only
					// once the test delete step reports it has finished.
					testDeleteService.FinishCallback = () => eventAggregator.GetEvent<ShowConfirmationPopup>().Publish(viewModel);
                    testDeleteService.DeleteList();
				} else {
                    eventAggregator.GetEvent<ShowConfirmationPopup>().Publish(viewModel);
                }
            }
        }
    }
}
