/*
 * Saves an edited sample and refreshes its models on selection. Edit attaches the given entry to a
 * new ClisCtx, marks it modified and saves it. Unlike the animal template, OnSelection refreshes
 * only the sample itself, with no child lookup. LogInfo reports the entry with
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

    public class EditSampleTemplete : AbstractTemplete<Sample>
    {
        public EditSampleTemplete(
            IUnityContainer container,
            IDictionariesService dictionariesService,
            ILoggerFacade logger,
            ISelectionGenericNonGenericBridge selection,
            IErrorHandlerService errorHandler,
            ISharedScaffoldingService sharedScaffoldingService
            ) : base(container, dictionariesService, logger, selection, errorHandler, sharedScaffoldingService)
        {
        }

        public override void Edit(Sample entry, Sample edited)
        {
            sharedScaffoldingService.Context(new ClisCtx(), (DbContext ctx) =>
            {
                // Attach adds the detached sample as Unchanged; the next line switches it to
                // Modified so SaveChanges writes every scalar column.
                ctx.Set<Sample>().Attach(entry);
                ctx.Entry(entry).State = System.Data.Entity.EntityState.Modified;
                ctx.SaveChanges();
            });
        }

        protected override void OnSelection(Sample entry)
        {
            sampleRefresher.RefreshModels(entry, false, false);
        }

        protected override void LogInfo(Sample entry)
        {
            Reporting.Report<Sample>(MessageType.UpdatedInDb, entry);
        }
    }


}
