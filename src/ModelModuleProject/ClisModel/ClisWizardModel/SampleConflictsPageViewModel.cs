/*
 * Sorts each imported sample against the database when the wizard moves forward, into new,
 * duplicate, new-data or modified groups. PrepareForNext starts PrepareModel, which picks the
 * step-2 or default check by ImportStep, collects the list indices of samples to drop, writes a
 * summary from the src counters, then removes those samples from Samples. Modified samples are
 * paired with their database copy in SamplesToUpdateOnDemand for a later choice. IsValid stays
 * false until a pass completes and src reports valid.
 */
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    public class SampleConflictsPageViewModel : WizardStepViewModelBase<ClisWizardModel>
    {
        public SampleConflictsPageViewModel(ClisWizardModel model) : base(model)
        {
        }

        /// <summary>
        /// Set to 1 only after a full pass finishes without an exception, so the step cannot be
        /// valid before the samples are sorted.
        /// </summary>
        int done;

        async void PrepareModel()
        {
            try
            {
                DisplayName = "Sample Conflicts";
                BusinessObject.IsBusy = true;
                // Indices are gathered instead of removed inside the loops, because removing from
                // Samples while a foreach enumerates it would break the loop.
                var toRemove = new List<int>();
                if (BusinessObject.ImportStep == 2)
                    await HandleConflictsStep2(toRemove);
                else
                    await HandleConflicts(toRemove);
                SetSummary();
                RemoveFromDbSave(toRemove);
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            }
            catch (Exception ex)
            {
                BusinessObject.IsBusy = false;
                System.Windows.MessageBox.Show(ex.ToString());
            }
        }
        void RemoveFromDbSave(List<int> toRemove)
        {
            // Indices are added in ascending order as the loops walk Samples, so reversing them
            // removes the highest first. With 1 and 3 queued, removing 1 first would shift the old
            // item 3 to index 2 and drop the wrong sample.
            toRemove.Reverse();
            for (int i = 0; i < toRemove.Count; i++)
            {
                // Out-of-range values, such as -1 from IndexOf when no match is found, are
                // skipped.
                if (toRemove[i] >= 0 && toRemove[i] < BusinessObject.Samples.Count)
                    BusinessObject.Samples.RemoveAt(toRemove[i]);
            }
        }

        void SetSummary()
        {
            BusinessObject.ConflictsSummary = src.ToString();
        }
        async Task HandleConflictsTest(List<int> toRemove)
        {
            foreach (var item in BusinessObject.Samples)
                await HandleModified(toRemove, item);
        }
        async Task HandleConflicts(List<int> toRemove)
        {
            await DbConflicts(toRemove);
        }
        
        async Task DbConflicts(List<int> toRemove)
        {
            // Checks run in this order and the first match wins. New samples stay in Samples,
            // duplicates are only dropped, new-data samples are queued for update and dropped, and
            // any other sample goes to HandleModified.
            foreach (var item in BusinessObject.Samples)
            {
                if (await item.IsNewAsync())
                {
                    src.newVsDb++;
                    continue;
                }
                if (await item.IsDuplicateAsync())
                {
                    src.dupVsDb++;
                    toRemove.Add(BusinessObject.Samples.IndexOf(item));
                    continue;
                }
                if (await item.IsNewDataAsync())
                {
                    src.newDataVsDb++;
                    BusinessObject.SamplesToUpdate.Add(item);
                    toRemove.Add(BusinessObject.Samples.IndexOf(item));
                    continue;
                }
                await HandleModified(toRemove, item);
            }
        }

        /// <summary>
        /// Pairs the file sample with the first database row that has the same LabNr, or null if
        /// there is none, and queues the pair for a per-sample choice; the sample itself leaves
        /// Samples.
        /// </summary>
        async Task HandleModified(List<int> toRemove, Sample item)
        {
            src.modVsDb++;
            var decision = new UpdateDecision<Sample>
            {
                FromFile = item,
            };
            using (var ctx = new ClisCtx())
            {
                var dbSample = new Sample();
                decision.FromDb = await dbSample.QueryAll(ctx)
                    .FirstOrDefaultAsync(a => a.LabNr == decision.FromFile.LabNr);
            }
            BusinessObject.SamplesToUpdateOnDemand.Add(decision);
            toRemove.Add(BusinessObject.Samples.IndexOf(item));
        }

        /// <summary>
        /// Same order and outcomes as DbConflicts, but uses IsNewDataStep2Async for the new-data
        /// test.
        /// </summary>
        async Task HandleConflictsStep2(List<int> toRemove)
        {
            foreach (var item in BusinessObject.Samples)
            {
                if (await item.IsNewAsync())
                {
                    src.newVsDb++;
                    continue;
                }
                if (await item.IsDuplicateAsync())
                {
                    src.dupVsDb++;
                    toRemove.Add(BusinessObject.Samples.IndexOf(item));
                    continue;
                }
                if (await item.IsNewDataStep2Async())
                {
                    src.newDataVsDb++;
                    BusinessObject.SamplesToUpdate.Add(item);
                    toRemove.Add(BusinessObject.Samples.IndexOf(item));
                    continue;
                }
                await HandleModified(toRemove, item);
            }
        }
        public override bool IsValid()
        {
            bool ret = false;
            ret = done == 1 && src
                .IsValid;
            return ret;
        }

        public override void PrepareForNext()
        {
            // PrepareModel is not awaited, so this returns before the sorting finishes; IsValid
            // stays false until done is set.
            PrepareModel();
        }

        public override void PrepareForPrevious()
        {
            
        }
    }
}
