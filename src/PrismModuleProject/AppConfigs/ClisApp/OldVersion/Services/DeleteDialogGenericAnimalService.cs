using Prism.Events;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    /// <summary>
    /// a) Sets collective service animal-list.
    ///     b) Sets the row-delete-finish-callback of samples popup- in order to decide after samples-popup return,
    ///     whether the animal-row will get deleted or not.
    ///     c) Invokes method to start sample-delete-popup.
    /// </summary>
    public class DeleteDialogGenericAnimalService : DeleteDialogGenericService<Animal>
    {
        /// <summary>
        /// 
        ///     Uses generic one because: Takes from collective selection service, animal-list instead of given, 
        ///     as list in generic service. Generic calls two methods with formal parameters- a) generic does not know for which table 
        ///     it should be used, so generic has to have a generalized return value. Hence generic calls a generic function with a 
        ///     generic parameter. Not allowed with interface/base class. Generic could only return the (abstract) base class and that is
        ///     why generic returns a list<> and GetListToDelete returns a List<Animal>.
        /// </summary>
        private IDeleteDialogsService sampleDeleteService;
        ISearchFamilyService<Animal> searchService;
        IErrorHandlerService errorHandlerService;

        public DeleteDialogGenericAnimalService(IEventAggregator eventAggregator, IDeleteDialogsService sampleDeleteService,
            IMultiSelectionService collectiveSelService, IDatabaseOperationService<Animal> dbOperationService,
            ISearchFamilyService<Animal> searchService, ISharedScaffoldingService sharedService,
            IErrorHandlerService errorHandlerService)
            : base(eventAggregator, collectiveSelService, dbOperationService, sharedService)
        {

            this.sampleDeleteService = sampleDeleteService;
            this.searchService = searchService;
            this.errorHandlerService = errorHandlerService;
        }

        
        protected override List<Animal> GetListToDelete()
        {
            return  collectiveSelService.SelectedAnimals;
        }
        protected override void PopUpDecisionView(dynamic viewModel)
        {
            List<Animal> list = (List<Animal>)viewModel.Confirmation.Content;
            Animal animal = list.FirstOrDefault();
            // With no animal left nothing is published, so the sequence stops here without running
            // FinishCallback.
            if (animal != null)
            {
                //if parent animal has sample-childs open sample delete popup and register a callback to know
                //in case user hit delete or cancel also animal-record gets deleted or not
                if (IsToDecideNext(animal.Samples.ToList()))
                {
             
                    // The sample service reads its list from the selection service, so the
                    // animal's samples must be set there before DeleteList starts.
                    collectiveSelService.SelectedSamples = animal.Samples;      
                    // The animal's own popup is deferred until the sample dialogs have all been
                    // answered, so sample deletions happen before the animal is asked about.
                    sampleDeleteService.FinishCallback = () => eventAggregator.GetEvent<ShowConfirmationPopup>().Publish(viewModel);
                    sampleDeleteService.DeleteList();
                }
                else//parent animal has no childs and can get deleted 
                {
                    eventAggregator.GetEvent<ShowConfirmationPopup>().Publish(viewModel);
                }
            }
        }


        protected override bool ValidateConstraints(Animal record)
        {
            // Children are looked up on both the father and mother side; any match under either
            // parent blocks the delete.
            if (searchService.SearchDadChildren(record.Id).Count > 0
                || searchService.SearchMomChildren(record.Id).Count > 0)
            {               
                // Refusing here still removes the animal from the list, so the next selected
                // animal is asked about instead.
                errorHandlerService.HandleErrors("Please delete children first to delete parent."); 
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
