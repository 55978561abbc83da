/*
 * Saves the animals gathered by the wizard to the database when the step is left going forward.
 * PrepareForNext starts PrepareModel, which marks the business object busy and runs PersistAnimal.
 * PersistAnimal inserts the new animals, applies the listed updates, then applies the on-demand
 * updates the user marked for saving, all through one shared context and data service. Each write
 * is logged, and the inserted and updated counters feed the save summary. The done flag reaches 1
 * only when all three passes finish, and IsValid reads that flag.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Unity;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.IOModuleProject;
using VELRATOR.ToolModuleProject;
using System.Data.Entity;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    public class AnimalSavePageViewModel : WizardStepViewModelBase<ClisWizardModel>
    {
        /// <summary>
        /// Counts for the summary; updated is raised by both the Update and ConditionalUpdate
        /// passes.
        /// </summary>
        private int inserted;
        private int updated;
        /// <summary>
        /// Stays -1 until a save runs through without an exception, then becomes 1; IsValid accepts
        /// only 1.
        /// </summary>
        private int done;

        public AnimalSavePageViewModel(ClisWizardModel model, IUnityContainer container)
            : base(model)
        {
            ResetCounters();
        }

        private void ResetCounters()
        {
            done = -1;
            inserted = 0;
            updated = 0;
        }

        /// <summary>
        /// async void, so an exception cannot reach the caller. The catch below records it instead,
        /// and then done stays -1 and IsBusy is cleared.
        /// </summary>
        private async void PrepareModel()
        {
            try
            {
                DisplayName = "Saving animals in database";
                // Reset on every run, so a repeated save counts from zero and the step is invalid
                // until this run ends.
                ResetCounters();

                this.BusinessObject.IsBusy = true;
                await PersistAnimal();

                // Index 0 is the line break, so with 3 inserted and 2 updated the summary reads "3
                // animals inserted", a new line, then "2 animals updated".
                BusinessObject.SaveSummary = string.Format("{1} animals inserted{0}{2} animals updated", Environment.NewLine, inserted, updated);
                done = 1;
                // Called only after done is set, so any re-check of the commands sees the step as
                // valid.
                InvalidateCommandsOnUI();
                this.BusinessObject.IsBusy = false;
            }
            catch (Exception gee)
            {
                MessageBox.Show(gee.ToString());
                BusinessObject.SaveErrors.Add(gee.ToString());
                this.BusinessObject.IsBusy = false;
            }
        }

        private async Task PersistAnimal()
        {
            // One service and one context serve all three passes, and the context is disposed
            // after the last pass.
            IDbService dal = new DbService();

            using (ClisCtx ctx = new ClisCtx())
            {
                await New(dal, ctx);
                await Update(dal, ctx);
                await ConditionalUpdate(dal, ctx);
            }
        }

        private async Task ConditionalUpdate(IDbService dal, ClisCtx ctx)
        {

            // Entries whose Save is false are skipped and not counted.
            foreach (UpdateDecision<Animal> item in BusinessObject.AnimalsToUpdateOnDemand)
            {
                if (item.Save)
                {
                    ResetNavigational(item.FromFile);
                    SetParentId(item.FromFile);


                    // The stored record is matched by IdStr, not by Id, and then overwritten with
                    // the file's values.
                    Animal itemDb = await ctx.Animals.FirstOrDefaultAsync(a => a.IdStr == item.FromFile.IdStr);

                    ReplaceValues(item.FromFile, itemDb);
                    await dal.UpdateAsync(itemDb, ctx);
                    await Loging.LogDbAsync<Animal, RecordLog>(dal, ctx, itemDb, "CU");
                    Loging.Log(Animal.Logger, "Animal CU", itemDb);
                    updated++;

                }
            }
        }

        /// <summary>
        /// Copies only scalar and foreign-key fields onto the tracked database record, so relations
        /// change only through RaceId, SexId, BreederId, DadId and MomId. Callers run SetParentId
        /// first so DadId and MomId hold resolved database ids.
        /// </summary>
        private static void ReplaceValues(Animal item, Animal itemDb)
        {
            itemDb.IdStr = item.IdStr;
            itemDb.Name = item.Name;
            itemDb.BloodTypeTestNr = item.BloodTypeTestNr;
            itemDb.Note = item.Note;
            itemDb.DateOfBirth = item.DateOfBirth;
            itemDb.IsTwin = item.IsTwin;
            itemDb.IsOriginOnPaper = item.IsOriginOnPaper;
            itemDb.Embriotransfer = item.Embriotransfer;
            itemDb.RaceId = item.RaceId;
            itemDb.SexId = item.SexId;
            itemDb.BreederId = item.BreederId;
            itemDb.DadId = item.DadId;
            itemDb.MomId = item.MomId;
        }

        private async Task Update(IDbService dal, ClisCtx ctx)
        {
            foreach (Animal item in BusinessObject.AnimalsToUpdate)
            {
                ResetNavigational(item);
                SetParentId(item);


                Animal itemDb = await ctx.Animals.FirstOrDefaultAsync(a => a.IdStr == item.IdStr);

                ReplaceValues(item, itemDb);
                await dal.UpdateAsync(itemDb, ctx);
                await Loging.LogDbAsync<Animal, RecordLog>(dal, ctx, itemDb, "U");
                Loging.Log(Animal.Logger, "Animal U", itemDb);
                updated++;

            }
        }

        /// <summary>
        /// Drops the navigation references so the save relies on the id fields alone.
        /// </summary>
        private void ResetNavigational(Animal item)
        {
            item.Race = null;
            item.Sex = null;
            item.Breeder = null;
        }

        /// <summary>
        /// Looks up each parent by IdStr in its own short-lived context. When found, the reference
        /// is cleared and the database Id is stored in DadId or MomId. When not found, both the
        /// reference and the id are left as they were.
        /// </summary>
        private void SetParentId(Animal item)
        {
            if (item.Dad != null)
            {
                using (ClisCtx db = new ClisCtx())
                {
                    Animal animal = db.Animals.FirstOrDefault(a => a.IdStr == item.Dad.IdStr);
                    if (animal != null)
                    {
                        item.Dad = null;
                        item.DadId = animal.Id;
                    }
                }
            }

            if (item.Mom != null)
            {
                using (ClisCtx db = new ClisCtx())
                {
                    Animal mom = db.Animals.FirstOrDefault(a => a.IdStr == item.Mom.IdStr);
                    if (mom != null)
                    {
                        item.Mom = null;
                        item.MomId = mom.Id;
                    }
                }
            }
        }

        private async Task New(IDbService dal, ClisCtx ctx)
        {
            foreach (Animal item in BusinessObject.Animals)
            {
                ResetNavigational(item);
                SetParentId(item);
                await dal.InsertAsync(item, ctx);
                await Loging.LogDbAsync<Animal, RecordLog>(dal, ctx, item, "I");
                Loging.Log(Animal.Logger, "Animal I", item);               
                inserted++;
            }
        }

        public override bool IsValid()
        {
            bool returnValue = false;

            // A save still in progress leaves this false, because PrepareModel returns to
            // PrepareForNext before the awaited work completes.
            returnValue = done == 1;

            return returnValue;
        }

        public override void PrepareForNext()
        {
            PrepareModel();
        }

        /// <summary>
        /// Going back undoes nothing; done and the counters keep the last run's values.
        /// </summary>
        public override void PrepareForPrevious()
        {

        }
    }
}
