/*
 * Delete template for Test entries, the counterpart of the Sample template. Selection goes to
 * testDeleteRefresher, and logging reports the entry as DeletedFromDb. It resolves no extra
 * services in its constructor.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Unity;
using Prism.Logging;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class DeleteTestTemplete : AbstractTemplete<Test>
    {
        public DeleteTestTemplete
            (
                IUnityContainer container,
                IDictionariesService dictionariesService,
                ILoggerFacade logger,
                ISelectionGenericNonGenericBridge selection,
                IErrorHandlerService errorHandler,
                ISharedScaffoldingService sharedScaffoldingService)
			    :base(container, dictionariesService, logger, selection, errorHandler, sharedScaffoldingService )
        {
        }

        /// <summary>
        /// Left empty, so editing through this template changes nothing.
        /// </summary>
        public override void Edit(Test entry, Test edited)
        {
        }

        protected override void OnSelection(Test entry)
        {
            // Selection refreshes models through the test-specific refresher rather than the
            // sample one.
            testDeleteRefresher.RefreshModels( entry );
        }

        protected override void LogInfo(Test entry)
        {
            // Deletion is reported with the Test type argument, tagging the message with that
            // entity type.
            Reporting.Report<VELRATOR.ModelModuleProject.ClisModel.Test>( MessageType.DeletedFromDb, entry );
        }
    }
}
