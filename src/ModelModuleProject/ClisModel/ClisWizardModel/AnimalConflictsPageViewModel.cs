/*
 * Checks each loaded animal against the database as the wizard moves forward. It sorts each one
 * into a new, duplicate, new-data or modified group and takes every animal that isn't new out of
 * the working list. PrepareForNext starts PrepareModel, which runs HandleConflicts and DbConflicts
 * to count the groups in arc and collect list positions, then RemoveFromDbSave deletes those
 * positions. IsValid passes only after such a run has set done and both arc and avc report valid.
 */
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel
{
    public class AnimalConflictsPageViewModel : WizardStepViewModelBase<ClisWizardModel>
    {
        public AnimalConflictsPageViewModel(ClisWizardModel model) : base(model)
        {

        }
        /// <summary>
        /// Stays 0 until a PrepareModel run ends without an exception; IsValid checks it against 1.
        /// </summary>
        int done;
        /// <summary>
        /// Because this is async void, PrepareForNext returns before the checks finish, so IsBusy
        /// and done show progress. An exception clears IsBusy but leaves done unchanged.
        /// </summary>
        async void PrepareModel()
        {
            try
            {
                DisplayName = "Animal Conflicts";
                BusinessObject.IsBusy = true;
                List<int> toRemove = new List<int>();
                await HandleConflicts(toRemove);
                // Removal waits until DbConflicts has finished its foreach, because changing
                // Animals while it is being enumerated would break the loop.
                RemoveFromDbSave(toRemove);
                done = 1;
                InvalidateCommandsOnUI();
                BusinessObject.IsBusy = false;
            }
            catch (Exception e)
            {
                BusinessObject.IsBusy = false;
                MessageBox.Show(e.ToString());
            }
        }



        void RemoveFromDbSave(List<int> toRemove)
        {
            // Positions were added in ascending order. Removing [1,3] as [3,1] keeps index 1
            // correct, while removing 1 first would shift the old item 3 down to 2.
            toRemove.Reverse();
            for (int i = 0; i < toRemove.Count; i++)
            {
                // Skips the -1 that IndexOf returns for a missing item, and any position past the
                // end of the list.
                if (toRemove[i] >= 0 && toRemove[i] < BusinessObject.Animals.Count)
                {
                    BusinessObject.Animals.RemoveAt(toRemove[i]);
                }


            }

        }
        async Task HandleConflicts(List<int> toRemove)
        {
            await DbConflicts(toRemove);
            // The summary is built only after every animal has been counted.
            BusinessObject.ConflictsSummary = arc.ToString();
        }
        async Task DbConflicts(List<int> animalsToRemove)
        {


            foreach (var item in BusinessObject.Animals)
            {

                // The first check that is true decides the group. New animals are counted but stay
                // in Animals.
                if (await item.IsNewAsync())
                {
                    arc.newVsDb++;


                } else if (await item.IsDuplicateAsync())
                {
                    arc.dupVsDb++;
                    // IndexOf returns the position of the first equal element.
                    animalsToRemove.Add(BusinessObject.Animals.IndexOf(item));
                } else if (await item.IsNewDataAsync())
                {
                    arc.newDataVsDb++;
                    BusinessObject.AnimalsToUpdate.Add(item);
                    animalsToRemove.Add(BusinessObject.Animals.IndexOf(item));
                } else
                {
                    // Animals in none of the earlier groups are kept with their stored copy so the
                    // user can choose. FromDb is null when no row matches IdStr.
                    var decision = new UpdateDecision<Animal>()
                    {
                        FromFile = item
                    };
                    arc.modVsDb++;
                    // A fresh context is opened for each animal and disposed after its single
                    // query.
                    using (ClisCtx ctx = new ClisCtx())
                    {
                        decision.FromDb = await new Animal().QueryAll(ctx)
                        .FirstOrDefaultAsync(a => a.IdStr == decision.FromFile.IdStr);
                    }

                    BusinessObject.AnimalsToUpdateOnDemand.Add(decision);
                    animalsToRemove.Add(BusinessObject.Animals.IndexOf(item));
                }



            }
        }



        async Task HandleConflictsStep3(List<int> toRemove)
        {

            // avc is reset here, while DbConflicts never resets arc, so arc counts add up across
            // repeated runs.
            avc.Reset();

            foreach (var item in BusinessObject.Animals)
            {
                bool isVal = await item.IsStep3ValidAsync();
                if (isVal)
                {
                    avc.valid++;
                    BusinessObject.AnimalsToUpdate.Add(item);
                    toRemove.Add(BusinessObject.Animals.IndexOf(item));
                } else
                {
                    avc.error++;
                    // Valid and invalid animals alike are queued for removal. Invalid ones are
                    // kept only as text in ValidationErrors.
                    toRemove.Add(BusinessObject.Animals.IndexOf(item));
                    string fileString = $"id:{item.IdStr},race:{item.Race},sex:{item.Sex}";
                    string dbString = null;
                    using (ClisCtx ctx = new ClisCtx())
                    {
                        var dbItem = await ctx.Animals.Include(a => a.Race).Include(a => a.Sex).FirstOrDefaultAsync(a => a.IdStr == item.IdStr);
                        dbString = $"id:{dbItem.IdStr},race:{dbItem.Race},sex:{dbItem.Sex}";
                    }
                    BusinessObject.ValidationErrors.Add($"Check animal id, race and sex.{Environment.NewLine}In file: {fileString}.{Environment.NewLine}InDb: {dbString}.{Environment.NewLine}");

                }

            }
            BusinessObject.ConflictsSummary = avc.ToString();
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Sends every animal to the on-demand list without classifying it, counting each one as
        /// modVsDb.
        /// </summary>
        async Task HandleConflictsTest(List<int> animalsToRemove)
        {


            foreach (var item in BusinessObject.Animals)
            {

                var decision = new UpdateDecision<Animal>()
                {
                    FromFile = item
                };
                arc.modVsDb++;
                using (ClisCtx ctx = new ClisCtx())
                {
                    decision.FromDb = await new Animal().QueryAll(ctx)
                    .FirstOrDefaultAsync(a => a.IdStr == decision.FromFile.IdStr);
                }

                BusinessObject.AnimalsToUpdateOnDemand.Add(decision);
                animalsToRemove.Add(BusinessObject.Animals.IndexOf(item));

            }
        }


        public override bool IsValid()
        {
            bool b = false;
            b = done == 1 && arc.IsValid && avc.IsValid;
            return b;
        }


        public override void PrepareForNext()
        {
            PrepareModel();
        }

        /// <summary>
        /// Going back does no work, and the lists filled by PrepareModel stay as they are.
        /// </summary>
        public override void PrepareForPrevious()
        {

        }



    }
}
