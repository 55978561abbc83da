/*
 * Checks each imported test against the database when the wizard moves past this step, then trims
 * the import list. PrepareForNext starts PrepareModel, which runs HandleConflicts over
 * BusinessObject.Tests. New tests stay in the list. Duplicates are dropped. Tests with new data
 * move to TestsToUpdate, and every other test is paired with its stored copy in
 * TestsToUpdateOnDemand. The counts kept in trc become ConflictsSummary, and the done flag lets
 * IsValid pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using System.Data.Entity;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    public class TestConflictsPageViewModel : WizardStepViewModelBase<ClisWizardModel>
    {
        /// <summary>
        /// Set to 1 only after PrepareModel finishes without an exception; IsValid requires it.
        /// </summary>
        private int done;

        #region Constructor
        public TestConflictsPageViewModel(ClisWizardModel model)
            : base(model)

        {
           
        }

        #endregion
        /// <summary>
        /// Keeps BusinessObject.IsBusy true while the checks run, and clears it on success and on
        /// failure.
        /// </summary>
        private async void PrepareModel()
        {
            try
            {
                DisplayName = "Test Conflicts";
                BusinessObject.IsBusy = true;
                List<int> toRemove = new List<int>();
                await HandleConflicts(toRemove);
                // Removal waits until the loop is over because HandleConflicts enumerates the same
                // Tests collection it records indices from.
                RemoveFromDbSave(toRemove);

                // Counted after removal, so all equals the number of tests left in the list, which
                // are the ones classified as new.
                trc.all = BusinessObject.Tests.Count;
                SetSummary();

                   
                
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
                
               
            }
            catch (Exception ex)
            {
                // On failure done stays unset.
                BusinessObject.IsBusy = false;
                System.Windows.MessageBox.Show(ex.ToString());
            }

            

        }

        private void RemoveFromDbSave(List<int> toRemove)
        {
            // Indices arrive in ascending enumeration order. Reversing removes the highest first.
            // For example, [1,3] becomes [3,1]. Removing 3 leaves index 1 unchanged, whereas
            // removing 1 first would shift the item at 3 down to 2.
            toRemove.Reverse();
            for (int i = 0; i < toRemove.Count; i++)
            {
                // Skips indices outside the current list bounds, such as -1 from IndexOf.
                if (toRemove[i] >= 0 && toRemove[i] < BusinessObject.Tests.Count)
                    BusinessObject.Tests.RemoveAt(toRemove[i]);
            }
        }
        private void SetSummary()
        {
            BusinessObject.ConflictsSummary = trc.ToString();
        }
        private async Task HandleConflictsTest(List<int> toRemove)
        {
            foreach (var item in BusinessObject.Tests)
            {
                await HandleModified(toRemove, item);
            }
        }
        
        private async Task HandleConflicts(List<int> toRemove)
        {
            foreach(var item in BusinessObject.Tests)
            {
                // The checks run in a fixed order: new, duplicate, new data, and otherwise
                // modified. Each test lands in exactly one category.
                if(await item.IsNewAsync())
                {
                    trc.newVsDb++;
                    continue;
                }
                if(await item.IsDuplicateAsync())
                {
                    trc.dupVsDb++;
                    toRemove.Add(BusinessObject.Tests.IndexOf(item));
                    continue;
                }
                if(await item.IsNewDataAsync())
                {
                    trc.newDataVsDb++;
                    BusinessObject.TestsToUpdate.Add(item);
                    toRemove.Add(BusinessObject.Tests.IndexOf(item));
                    continue;
                }

                await HandleModified(toRemove, item);
            }
          

        }


        /// <summary>
        /// Each call counts one modified test. It loads the stored test with the same TestId
        /// through a short-lived ClisCtx. FromDb is null if no match exists.
        /// </summary>
        private async Task HandleModified(List<int> toRemove, Test item)
        {
            trc.modVsDb++;
            UpdateDecision<Test> decision = new UpdateDecision<Test>() { FromFile = item };
            using(ClisCtx db= new ClisCtx())
            {
                decision.FromDb = await new Test().QueryAll(db).FirstOrDefaultAsync(a => a.TestId == decision.FromFile.TestId);
            }
            BusinessObject.TestsToUpdateOnDemand.Add(decision);
            toRemove.Add(BusinessObject.Tests.IndexOf(item));
        }

        private async Task HandleConflictsStep3(List<int> toRemove)
        {
            foreach (var item in BusinessObject.Tests)
            {
                if (await item.IsNewAsync())
                {
                    trc.newVsDb++;
                    continue;
                }
                if (await item.IsDuplicateAsync())
                {
                    trc.dupVsDb++;
                    toRemove.Add(BusinessObject.Tests.IndexOf(item));
                    continue;
                }
                if (await item.IsNewDataStep3Async())
                {
                    trc.newDataVsDb++;
                    BusinessObject.TestsToUpdate.Add(item);
                    toRemove.Add(BusinessObject.Tests.IndexOf(item));
                    continue;
                }

                await HandleModified(toRemove, item);
            }

        }
        #region WizardStepViewModelBase Overrides
        public override bool IsValid()
        {
            bool valid = false;
            // Both the finished preparation and the result of trc.IsValid are needed to continue.
            valid = done==1 &&trc.IsValid;
            return valid;
        }

        public override void PrepareForNext()
        {
            PrepareModel();
        }

        public override void PrepareForPrevious()
        {
          
        }
        #endregion
    }

}
