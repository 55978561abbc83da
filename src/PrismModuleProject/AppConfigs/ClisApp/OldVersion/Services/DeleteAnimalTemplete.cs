/*
 * Fills the Animal template for the delete action. Editing does nothing, selecting an animal
 * passes it to the delete refresher, and logging reports it as deleted from the database.
 */
using System.Windows;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Unity;


using VELRATOR.ModelModuleProject.ClisModel;
using Prism.Logging;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class DeleteAnimalTemplete:AbstractTemplete<Animal>
    {

        public DeleteAnimalTemplete(IUnityContainer container, IDictionariesService dictionariesService,
            ILoggerFacade logger, ISelectionGenericNonGenericBridge selection, 
            IErrorHandlerService errorHandler, ISharedScaffoldingService sharedScaffoldingService) :
            base( container, dictionariesService,logger, selection, errorHandler, sharedScaffoldingService)
        {
            
        }


        /// <summary>
        /// Left empty because a delete has no field changes to apply.
        /// </summary>
        public override void Edit(Animal entry, Animal edited)
        {
          
        }

        /// <summary>
        /// Hands the chosen animal to the refresher that updates models after a deletion.
        /// </summary>
        protected override void OnSelection(Animal entry)
        {
            animalDeleteRefresher.RefreshModels(entry);
        }

        protected override void LogInfo(Animal entry)
        {
            
            Reporting.Report<Animal>(MessageType.DeletedFromDb, entry);
        }
    }
}
