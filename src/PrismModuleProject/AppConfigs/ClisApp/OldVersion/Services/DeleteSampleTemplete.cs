/*
 * Delete template for Sample entries, built on AbstractTemplete. Selecting an entry refreshes the
 * related models through sampleDeleteRefresher. Logging reports the entry as DeletedFromDb. The
 * constructor also resolves the animal and test model services after the base constructor has run.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Unity;
using Prism.Logging;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class DeleteSampleTemplete : AbstractTemplete<Sample>
    {
        public DeleteSampleTemplete
            (
                IUnityContainer container,
                IDictionariesService dictionariesService,
                ILoggerFacade logger,
                ISelectionGenericNonGenericBridge selection,
                IErrorHandlerService errorHandler,
                ISharedScaffoldingService sharedScaffoldingService)
			    :base(container, dictionariesService, logger, selection, errorHandler, sharedScaffoldingService )
        {
            // Unlike the Test template, this one fills animalModel and testModel from the
            // container.
            animalModel = container.Resolve<IAnimalModelService>();
            testModel = container.Resolve<ITestModelService>();
        }

        /// <summary>
        /// Left empty, so editing through this template changes nothing.
        /// </summary>
        public override void Edit(Sample entry, Sample edited)
        {
        }

        protected override void OnSelection(Sample entry)
        {
            // Selecting an entry only refreshes models through the shared delete refresher.
            sampleDeleteRefresher.RefreshModels( entry );
        }

        protected override void LogInfo(Sample entry)
        {
            // Deletion is reported with the Sample type argument, so log output is tagged by
            // entity.
            Reporting.Report<VELRATOR.ModelModuleProject.ClisModel.Sample>( MessageType.DeletedFromDb, entry );
        }
    }
}
