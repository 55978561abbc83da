/*
 * Saves an edited animal and refreshes the models tied to it. Edit marks the given entry as
 * modified in a new ClisCtx and saves it. OnSelection refreshes the animal, then each child
 * returned by the two family searches on its Id. LogInfo reports the entry with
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
    public class EditAnimalTemplete : AbstractTemplete<Animal>
    {
        /// <summary>
        /// Set once in the constructor and used only for the child lookups in OnSelection.
        /// </summary>
        ISearchFamilyService<Animal> searchFamilyService;
        public EditAnimalTemplete(
            IUnityContainer container,
            IDictionariesService dictionariesService,
            ILoggerFacade logger,
            ISelectionGenericNonGenericBridge selection,
            IErrorHandlerService errorHandler,
            ISharedScaffoldingService sharedScaffoldingService,
            ISearchFamilyService<Animal> searchFamilyService
            ) : base(container, dictionariesService, logger, selection, errorHandler, sharedScaffoldingService)
        {
            this.searchFamilyService = searchFamilyService;
        }

        public override void Edit(Animal entry, Animal edited)
        {
            sharedScaffoldingService.Context(new ClisCtx(), (DbContext ctx) =>
             {
                 // In Entity Framework 6, setting Modified attaches the detached entry to this
                 // fresh context and marks every scalar property as changed, so SaveChanges writes
                 // them all.
                 ctx.Entry(entry).State = System.Data.Entity.EntityState.Modified;
                 ctx.SaveChanges();
             });
        }

        protected override void OnSelection(Animal entry)
        {
            animalRefresher.RefreshModels(entry, false);
            RefreshMomsChildren(entry);
            RefreshDadsChildren(entry);
        }

        void RefreshMomsChildren(Animal entry)
        {
            // A null or empty result refreshes nothing; each child is refreshed with the same
            // false flag as the animal.
            var MomsChildren = searchFamilyService.SearchMomChildren(entry.Id);
            if (MomsChildren != null && MomsChildren.Count > 0)
            {
                foreach (var child in MomsChildren)
                {
                    animalRefresher.RefreshModels(child, false);
                }
            }
        }
        void RefreshDadsChildren(Animal entry)
        {
            // Same lookup and empty handling as the mother's side, run after it.
            var dadsChildren = searchFamilyService.SearchDadChildren(entry.Id);
            if (dadsChildren != null && dadsChildren.Count > 0)
            {
                foreach (var child in dadsChildren)
                {
                    animalRefresher.RefreshModels(child, false);
                }
            }
        }

        protected override void LogInfo(Animal entry)
        {
            Reporting.Report<Animal>(MessageType.UpdatedInDb, entry);
        }

    }
}
