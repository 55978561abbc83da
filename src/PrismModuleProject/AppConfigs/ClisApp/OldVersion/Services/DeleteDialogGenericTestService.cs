/*
 * Specializes the generic delete dialog for tests. The list to delete is whatever the
 * multi-selection service holds in SelectedTests. The sample delete dialog can set that list too,
 * so it is not always picked by the user directly.
 */
using Prism.Events;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;
using System.Collections.Generic;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class DeleteDialogGenericTestService : DeleteDialogGenericService<Test>
    {
        public DeleteDialogGenericTestService(IEventAggregator eventAggregator,
            IMultiSelectionService collectiveSelService,
            IDatabaseOperationService<Test> dbOperationService,
            ISharedScaffoldingService sharedService)
            :base( eventAggregator, collectiveSelService, dbOperationService, sharedService )
        {
        }

        protected override List<Test> GetListToDelete ()
        {
            return collectiveSelService.SelectedTests;
        }

        protected override void PopUpDecisionView(dynamic viewModel)
        {
            // No dependent records are checked here. The view model goes straight to the
            // confirmation popup event.
            eventAggregator.GetEvent<ShowConfirmationPopup>().Publish(viewModel);
        }
    }
}
