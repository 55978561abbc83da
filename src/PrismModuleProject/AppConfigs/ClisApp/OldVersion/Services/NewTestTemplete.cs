/*
 * Supplies AbstractTemplete<Test> with the hooks for newly created tests. Selecting an entry
 * refreshes test models with isNew set, and logging reports the entry as NewInDb. Edit is empty.
 * Unlike the sample template, the test refresher gets no deleted flag.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Unity;
using Prism.Logging;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class NewTestTemplete : AbstractTemplete<Test>
    {
        public NewTestTemplete(
            IUnityContainer container,
            IDictionariesService dictionariesService,
            ILoggerFacade service,
            ISelectionGenericNonGenericBridge selection,
            IErrorHandlerService errorHandler,
            ISharedScaffoldingService sharedScaffoldingService) : base(container, dictionariesService, service,
                                                                        selection, errorHandler, sharedScaffoldingService)
        { }

        public override void Edit(Test entry, Test edited)
        { }

        protected override void OnSelection(Test entry)
        {
            testRefresher.RefreshModels(entry, isNew: true);
        }

        protected override void LogInfo(Test entry)
        {
            Reporting.Report<Test>(MessageType.NewInDb, entry);
        }
    }
}
