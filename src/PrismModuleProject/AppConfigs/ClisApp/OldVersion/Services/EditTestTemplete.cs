/*
 * Saves an edited test and refreshes its models on selection. Edit first calls entry.Edit with the
 * edited test, then attaches entry to a new ClisCtx, marks it modified and saves it. What gets
 * written is entry as it stands after that call. LogInfo reports the entry with
 * MessageType.UpdatedInDb.
 */
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Logging;
using System.Data.Entity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public  class EditTestTemplete:AbstractTemplete<Test>
    {
       public EditTestTemplete(
            IUnityContainer container, 
            IDictionariesService dictionariesService,
            ILoggerFacade logger,
            ISelectionGenericNonGenericBridge selection, 
            IErrorHandlerService errorHandler,
            ISharedScaffoldingService sharedScaffoldingService 
            )
            : base(container, dictionariesService, logger, selection, errorHandler, sharedScaffoldingService )
        {
        }

        public override void Edit(Test entry, Test edited)
        {
            // Must come before the save, since only entry, not edited, is attached and written.
            entry.Edit(edited);
            sharedScaffoldingService.Context(new ClisCtx(), (DbContext ctx) =>
            {
                ctx.Set<Test>().Attach(entry);
                ctx.Entry(entry).State = System.Data.Entity.EntityState.Modified;
                ctx.SaveChanges();
            });
        }

        protected override void OnSelection(Test entry)
        {
            testRefresher.RefreshModels(entry, false);
        }

        protected override void LogInfo(Test entry)
        {
            Reporting.Report<Test>(MessageType.UpdatedInDb,entry);
        }
    }
}
