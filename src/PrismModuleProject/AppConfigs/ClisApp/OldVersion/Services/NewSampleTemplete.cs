/*
 * Supplies AbstractTemplete<Sample> with the hooks for newly created samples. Selecting an entry
 * refreshes sample models with isNew true and isDeleted false, and logging reports the entry as
 * NewInDb. Edit is empty, so editing through this template changes nothing.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Unity;
using Prism.Logging;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class NewSampleTemplete : AbstractTemplete<Sample>
    {
        public NewSampleTemplete(
            IUnityContainer container,
            IDictionariesService dictionariesService, 
            ILoggerFacade service,
            ISelectionGenericNonGenericBridge selection,
            IErrorHandlerService errorHandler,
            ISharedScaffoldingService sharedScaffoldingService): base(container, dictionariesService, service, 
                                                                        selection, errorHandler, sharedScaffoldingService)
        {}

        public override void Edit(Sample entry, Sample edited)
        { }

        protected override void OnSelection(Sample entry)
        {
            sampleRefresher.RefreshModels(entry, isNew: true, isDeleted: false);
        }

        protected override void LogInfo(Sample entry)
        {
            Reporting.Report<Sample>(MessageType.NewInDb, entry);
        }
    }
}
