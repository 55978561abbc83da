/*
 * Saves the tests gathered by the wizard to the database as one wizard step. PrepareForNext starts
 * PrepareModel, which inserts new tests and updates existing and on-demand ones in one context. It
 * then recalculates sample status in a second context. The inserted and updated counters feed
 * BusinessObject.SaveSummary, and the done flag decides what IsValid returns. An exception writes
 * its text to BusinessObject.SaveErrors and clears IsBusy.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using VELRATOR.IOModuleProject;
using VELRATOR.ToolModuleProject;
using VELRATOR.ModelModuleProject.CommonModel.DbData;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    public class TestSavePageViewModel : WizardStepViewModelBase<ClisWizardModel>
    {
        /// <summary>
        /// Counts of written tests; they are shown in SaveSummary once the save completes.
        /// </summary>
        private int inserted;
        private int updated;
        /// <summary>
        /// -1 means not yet saved or failed, and 1 means the save finished; IsValid is true only
        /// for 1.
        /// </summary>
        private int done;
        public TestSavePageViewModel(ClisWizardModel model) : base(model)
        {
            ResetCounters();
        }

        private void ResetCounters()
        {
            // Starting at -1 keeps the step invalid while a new save runs, even if an earlier save
            // succeeded.
            done = -1;
            inserted = 0;
            updated = 0;
        }

        private async void PrepareModel()
        {
            try
            {
                DisplayName = "Saving tests in database";
                ResetCounters();
                BusinessObject.IsBusy = true;
                await PersistTests();    
                BusinessObject.SaveSummary = $"{inserted} tests inserted{Environment.NewLine}{updated} tests updated";
                done = 1;
                // Lets the UI query IsValid again now that done is 1, so navigation can change
                // state.
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            }
            catch (Exception e)
            {
                // On failure done stays -1, so the step cannot be left as valid.
                MessageBox.Show(e.ToString());
                BusinessObject.SaveErrors.Add(e.ToString());
                BusinessObject.IsBusy = false;
            }
        }

        private async Task PersistTests()
        {
            // One service instance is shared by the write context and the status context.
            IDbService dal = new DbService();
            using (var ctx = new ClisCtx())
            {
                // Step 3 updates through UpdateOnStep3, which keeps TestId and IsSend; any other
                // ImportStep value writes no tests but still recalculates sample status below.
                if (BusinessObject.ImportStep == 0)
                {
                    // Inserts run first, then full updates, then the user-chosen on-demand
                    // updates, all through the same context.
                    await New(dal, ctx);
                    await Update(dal, ctx);
                    await ConditionalUpdate(dal, ctx);
                }
                else if (BusinessObject.ImportStep == 3)
                {
                    await New(dal, ctx);
                    await UpdateOnStep3(dal, ctx);
                    await ConditionalUpdate(dal, ctx);
                }
            }
            
            // A fresh context starts with no entities tracked from the writes above.
            using (var ctx = new ClisCtx())
            {
                await Sample.CalcStatus(dal, ctx, BusinessObject.Samples);
                await Sample.CalcStatus(dal, ctx, BusinessObject.SamplesToUpdate);
                // On-demand samples go through CalcStatusCond instead of CalcStatus.
                await Sample.CalcStatusCond(dal, ctx, BusinessObject.SamplesToUpdateOnDemand);
            }
        }

        private async Task ConditionalUpdate(IDbService dal, ClisCtx ctx)
        {
            foreach (var item in BusinessObject.TestsToUpdateOnDemand)
            {
                // Only entries marked Save are written; FromFile holds the imported values that
                // are copied over the stored row.
                if (item.Save)
                {
                    ResetNavigational(item.FromFile);
                    SetParentId(item.FromFile);
                    
                    //execute
                    var itemDb = await ctx.Tests.FirstOrDefaultAsync(a => a.TestId == item.FromFile.TestId);
                    // If no stored test has this TestId, itemDb is null and the copy throws, which
                    // ends the save in PrepareModel's catch.
                    ReplaceValues(item.FromFile, itemDb);
                    await dal.UpdateAsync(itemDb, ctx);
                    // The log code "CU" separates conditional updates from plain updates ("U") and
                    // inserts ("I").
                    await Loging.LogDbAsync<Test, RecordLog>(dal, ctx, itemDb, "CU");
                    Loging.Log(Animal.Logger, "Test CU", itemDb);
                    updated++;
                }
            }
        }

        private async Task Update(IDbService dal, ClisCtx ctx)
        {
            foreach (var item in BusinessObject.TestsToUpdate)
            {
                ResetNavigational(item);
                SetParentId(item);
                
                //execute
                var itemDb = await ctx.Tests.FirstOrDefaultAsync(a => a.TestId == item.TestId);
                // Copies every column, including IsSend, onto the tracked row found by TestId.
                ReplaceValues(item, itemDb);
                await dal.UpdateAsync(itemDb, ctx);
                await Loging.LogDbAsync<Test, RecordLog>(dal, ctx, itemDb, "U");
                Loging.Log(Animal.Logger, "Test U", itemDb);
                updated++;
            }
        }
        private async Task New(IDbService dal, ClisCtx ctx)
        {                             
            foreach (var item in BusinessObject.Tests)
            {
                ResetNavigational(item);
                SetParentId(item);

                //execute
                await dal.InsertAsync(item, ctx);
                await Loging.LogDbAsync<Test, RecordLog>(dal, ctx, item, "I");
                Loging.Log(Animal.Logger, "Test I", item);
                // Counted only after the insert and both log calls return.
                inserted++;
            }

        }

        private static void ReplaceValues(Test item, Test itemDb)
        {
            // TestId is the lookup key, so this assignment leaves it unchanged.
            itemDb.TestId = item.TestId;
            itemDb.Date = item.Date;
            itemDb.CallRate = item.CallRate;
            itemDb.WGPlate = item.WGPlate;
            itemDb.PlatePosition = item.PlatePosition;
            itemDb.Sentrix = item.Sentrix;
            itemDb.SentrixPosition = item.SentrixPosition;
            itemDb.IsSend = item.IsSend;
        }

        private void ResetNavigational(Test item)
        {
        }

        /// <summary>
        /// Replaces the Sample reference with its database Id, looked up by LabNr in a separate
        /// context. A test whose LabNr matches no sample gets SampleId 0. A test with no Sample
        /// keeps its current SampleId.
        /// </summary>
        private void SetParentId(Test item)
        {
            if (item.Sample != null)
            {
                using (var ctx = new ClisCtx())
                {
                    var sample = new Sample().QueryAll(ctx).FirstOrDefault(a => a.LabNr == item.Sample.LabNr);
                    // The reference is cleared so only the foreign key SampleId carries the link.
                    item.Sample = null;
                    item.SampleId = sample?.Id ?? 0;
                }
            }
        }

        /// <summary>
        /// Same loop as Update, but it copies a smaller set of columns.
        /// </summary>
        private async Task UpdateOnStep3(IDbService dal, ClisCtx ctx)
        {
            foreach (var item in BusinessObject.TestsToUpdate)
            {
                ResetNavigational(item);
                SetParentId(item);
                //execute
                var itemDb = await ctx.Tests.FirstOrDefaultAsync(o => o.TestId == item.TestId);
                
                UpdateValuesOnStep3(item, itemDb);
                await dal.UpdateAsync(itemDb, ctx);
                await Loging.LogDbAsync<Test, RecordLog>(dal, ctx, itemDb, "U");
                Loging.Log(Animal.Logger, "Test U", itemDb);
                updated++;
            }
        }
        private static void UpdateValuesOnStep3(Test item, Test itemDb)
        {
            itemDb.CallRate = item.CallRate;
            itemDb.Sentrix = item.Sentrix;
            itemDb.SentrixPosition = item.SentrixPosition;
            itemDb.WGPlate = item.WGPlate;
            itemDb.PlatePosition = item.PlatePosition;
            itemDb.Date = item.Date;
        }


        /// <summary>
        ///     Is model valid
        /// </summary>
        /// <returns>valid</returns>
        public override bool IsValid()
        {
            var res = false;

            // True only after PrepareModel reached the end of its try block.
            res = done == 1;

            return res;
        }

        public override void PrepareForNext()
        {
            // PrepareModel is async void, so this call returns at its first await, before the save
            // completes.
            PrepareModel();
        }

        /// <summary>
        /// Leaving the step backwards neither undoes nor resets anything.
        /// </summary>
        public override void PrepareForPrevious()
        {
        }
    }
}
