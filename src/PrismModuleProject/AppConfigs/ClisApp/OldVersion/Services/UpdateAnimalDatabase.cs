/*
 * Merges incoming Animal records into the database through a DbContext. UpdateRecords opens a
 * ClisCtx inside the scaffolding service's timer and error wrapper and sends each animal's
 * maternal grandfather, mother, father and then the animal itself to the base UpdateRecord, so
 * ancestors go in before their descendants. UpdateAnimalInDb fills only values, dictionary
 * references and parents that are still null on the stored entity. NewAnimalInDb prepares a new
 * animal by linking its parents by id, adding any parent that cannot be found first, and by
 * replacing its dictionary objects with rows matched by Name.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Logging;
using Unity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    /// <summary>
    /// Relies on members of UpdateDatabaseServiceAbstract&lt;Animal&gt;, such as model,
    /// AddAndReport and the logger, timer and error services, which this class passes to the
    /// scaffolding wrapper.
    /// </summary>
    public class UpdateAnimalDatabase : UpdateDatabaseServiceAbstract<Animal>
    {
        /// <summary>
        /// used on phases, where we do not use scanners.
        /// </summary>
        /// <param name="animalInDb"></param>
        /// <param name="animal"></param>
        /// <param name="ctx"></param>
        public void UpdateAnimalInDb(Animal animalInDb, Animal animal, DbContext ctx)
        {
            // Scalar fields come first, then the Sex, Breeder and Race references, then the
            // parents, which may add parent rows through AddAndReport.
            UpdateAnimalFieldsInDb(animalInDb, animal, ctx);
            UpdateAnimalDictionariesInDb(animalInDb, animal, ctx);
            UpdateAnimalParentsInDb(animalInDb, animal, ctx);
        }

        /// <summary>
        /// Each value is copied only when the incoming one is non-null and the stored one is null.
        /// For example, a stored Name of null with an incoming "A" becomes "A", but a stored "A"
        /// with an incoming "B" stays "A". Values are set through ctx.Entry so the context tracks
        /// them as changes.
        /// </summary>
        private void UpdateAnimalFieldsInDb(Animal animalInDb, Animal animal, DbContext ctx)
        {
            if (animal.Name != null && animalInDb.Name == null)
                ctx.Entry(animalInDb).Property(u => u.Name).CurrentValue = animal.Name;
            if (animal.BloodTypeTestNr != null && animalInDb.BloodTypeTestNr == null)
                ctx.Entry(animalInDb).Property(u => u.BloodTypeTestNr).CurrentValue = animal.BloodTypeTestNr;
            if (animal.Note != null && animalInDb.Note == null)
                ctx.Entry(animalInDb).Property(u => u.Note).CurrentValue = animal.Note;
            if (animal.DateOfBirth != null && animalInDb.DateOfBirth == null)
                ctx.Entry(animalInDb).Property(u => u.DateOfBirth).CurrentValue = animal.DateOfBirth;
            if (animal.IsTwin != null && animalInDb.IsTwin == null)
                ctx.Entry(animalInDb).Property(u => u.IsTwin).CurrentValue = animal.IsTwin;
            if (animal.IsOriginOnPaper != null && animalInDb.IsOriginOnPaper == null)
                ctx.Entry(animalInDb).Property(u => u.IsOriginOnPaper).CurrentValue = animal.IsOriginOnPaper;
            if (animal.Embriotransfer != null && animalInDb.Embriotransfer == null)
                ctx.Entry(animalInDb).Property(u => u.Embriotransfer).CurrentValue = animal.Embriotransfer;
        }

        private void UpdateAnimalDictionariesInDb(Animal animalInDb, Animal animal, DbContext ctx)
        {
            // References are resolved by Name to rows already in the context rather than taken
            // from the incoming object. If no row has that name, FirstOrDefault returns null and
            // the stored reference stays null.
            if (animal.Sex != null && animalInDb.Sex == null)
                animalInDb.Sex = ctx.Set<Sex>().FirstOrDefault(s => s.Name == animal.Sex.Name);
            if (animal.Breeder != null && animalInDb.Breeder == null)
                animalInDb.Breeder = ctx.Set<Breeder>().FirstOrDefault(s => s.Name == animal.Breeder.Name);
            if (animal.Race != null && animalInDb.Race == null)
                animalInDb.Race = ctx.Set<Race>().FirstOrDefault(s => s.Name == animal.Race.Name);
        }

        private void UpdateAnimalParentsInDb(Animal animalInDb, Animal animal, DbContext ctx)
        {
            // A missing parent is resolved through NewAnimalParentInDb, which sets DadId or MomId
            // on the stored animal and clears its navigation property.
            if (animal.Dad != null && animalInDb.Dad == null)
            {
                NewAnimalParentInDb(animalInDb, animal.Dad, DadAssingment, ctx);
            }
            if (animal.Mom != null && animalInDb.Mom == null)
            {
                NewAnimalParentInDb(animalInDb, animal.Mom, MomAssingment, ctx);
            }
        }

        
        public UpdateAnimalDatabase(IUnityContainer container, IStatusService statusService, ISharedScaffoldingService sharedScaffoldingService, ISharedReportingService sharedReportingService) 
            : base(container, statusService, sharedScaffoldingService, sharedReportingService){}

        public override void UpdateRecords(object records, bool throwIfNotInDb = false)
        {
            // The cast throws if records is not a List<Animal>.
            var recordsList = (List<Animal>) records;
            sharedScaffoldingService.TryCatch_Timer_DbCtx(errorHandlerService, timerService, loggerService, new ClisCtx(), (ctx) =>
            {
                var updateCount = 0;
                foreach (var animal in recordsList)
                {
                    // The grandfather is passed before the mother, and both parents before the
                    // child, so each relative is handled before the record that points to it.
                    if (animal.Mom != null)
                        if (animal.Mom.Dad != null)
                            UpdateRecord(animal.Mom.Dad, ctx, false);

                    if (animal.Mom != null)
                        UpdateRecord(animal.Mom, ctx, false);

                    if (animal.Dad != null)
                        UpdateRecord(animal.Dad, ctx, false);

                    UpdateRecord(animal, ctx, false);

                    updateCount++;
                }
            }, "UpdateRecords");
        }

        /// <summary>
        /// If animal's parents doesnt exists then will be created
        /// </summary>
        /// <param name="animal"></param>
        /// <param name="ctx"></param>
        public void NewAnimalInDb(Animal animal, DbContext ctx)
        {
            if (animal.Dad != null)
            {
                NewAnimalParentInDb(animal, animal.Dad, DadAssingment, ctx);
            }
            if (animal.Mom != null)
            {
                NewAnimalParentInDb(animal, animal.Mom, MomAssingment, ctx);
            }

            NewAnimalDictionariesInDb(animal, ctx);

            // Any samples carried by the incoming object are dropped from it here.
            animal.Samples = null;
        }

        private void NewAnimalParentInDb(Animal animal, Animal parentInF, Action<Animal, Animal> assignParent, DbContext ctx)
        {
            // Parents are matched by IdStr. If none is found, the parent is added and the lookup
            // runs again, so the link is always made to a row obtained from the query.
            var parentInDb = model.QueryFirst(ctx, parentInF.IdStr);

            if (parentInDb != null)
            {
                assignParent(animal, parentInDb);
            }
            else
            {
                AddAndReport(parentInF, ctx);
                NewAnimalParentInDb(animal, parentInF, assignParent, ctx);
            }
        }

        /// <summary>
        /// no validation inits
        /// </summary>
        /// <param name="animal"></param>
        /// <param name="parentInDb"></param>
        private void DadAssingment(Animal animal, Animal parentInDb)
        {
            // Clearing the navigation property and setting only the foreign key links the parent
            // by id, leaving parentInDb unattached to the animal.
            animal.Dad = null;
            animal.DadId = parentInDb.Id;
        }

        /// <summary>
        /// no validation inits
        /// </summary>
        /// <param name="animal"></param>
        /// <param name="parentInDb"></param>
        private void MomAssingment(Animal animal, Animal parentInDb)
        {
            animal.Mom = null;
            animal.MomId = parentInDb.Id;
        }

        private static void NewAnimalDictionariesInDb(Animal animal, DbContext ctx)
        {
            // Unlike UpdateAnimalDictionariesInDb, each non-null reference is replaced whatever it
            // held before. A name with no match gives null, so the animal is left without that
            // reference.
            if (animal == null)
                return;

            if (animal.Sex != null)
                animal.Sex = ctx.Set<Sex>().FirstOrDefault(s => s.Name == animal.Sex.Name);
            if (animal.Race != null)
                animal.Race = ctx.Set<Race>().FirstOrDefault(s => s.Name == animal.Race.Name);
            if (animal.Breeder != null)
                animal.Breeder = ctx.Set<Breeder>().FirstOrDefault(s => s.Name == animal.Breeder.Name);
        }
        
    }
}
