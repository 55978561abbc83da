/*
 * Handles the create, update and delete flows for an Animal and its child Sample records. Two
 * Prism InteractionRequest dialogs ask for confirmation, and on acceptance hand the object to a
 * command from a static Commands2 list. The async methods each open a fresh ClisCtx, run the
 * DbService operation, then write a RecordLog entry coded "I", "U" or "D" and a logger line. Every
 * async path catches all exceptions and shows them in a MessageBox instead of rethrowing, so an
 * awaiting caller sees the task complete normally even on failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ToolModuleProject;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using System.Threading.Tasks;
using System.Windows;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Animal : ICloneable,
        IDbId,
        ILabTypes<Animal>,
        IDictionaries,
        IFilter,
        ISlave<Sample>,
        ILogText,
        IDbQueryForMaster<Animal>,
        IDbQuery<Animal>,
        IInteractions<Animal>,
        IGroupInteractions<List<Animal>>,
        ITypeCommands,
        ITypeStatus,
        IRefreshModel<Animal>,
        IViewResource,
        IDialogBuilder,
        ITypeDbId,
        ITypeParents<Animal, Animal>,
        IDbName,
        IDataErrorInfo,
        ITestEntity<Animal>,
        IStringTableConverter,
        IDuplicate,
        IStringID<Animal>,
        IDataRowConverter
    {
        #region NewRecord
        /// <summary>
        /// Insert new record
        /// </summary>
        /// <param name="animal"></param>
        private void CreateChildCommandExecute(Animal animal)
        {
            // The proposed sample is linked to the animal through both the navigation property and
            // the AnimalId key, gets a LabNr of "SPG" followed by whatever Sample.NextDbIdS
            // returns, and starts with the first entry of Sample.StatusDb as its status.
            var confirmation = new Confirmation();
            var subModel = new Sample();
            subModel.Animal = animal;
            subModel.AnimalId = animal.Id;
            subModel.LabNr = $"SPG{Sample.NextDbIdS()}";
            subModel.SampleStatus = Sample.StatusDb[0];
            confirmation.Content = subModel;
            confirmation.Title = InteractionType.NewChild.ToString();

            // The callback runs when the dialog closes, and its Content may by then hold the
            // user's edits to the proposed sample.
            newSampleInteraction.Raise(confirmation,
                c =>
                {
                    // On cancel nothing is saved or logged.
                    if (c.Confirmed)
                    {
                        Sample confirmedSample = (Sample)c.Content;

                        // reset navi cicled props
                        confirmedSample.ResetNavigation();

                        // Saving is done by executing Sample.Commands2[0] on the confirmed sample,
                        // so this depends on that list's order.
                        Sample.Commands2[0].Command.Execute(confirmedSample);
                        string confirmationResult = c.Confirmed ? "The user accepted." : "The user cancelled.";
                    }
                });
        }
        /// <summary>
        /// Each Animal owns its own request, and a view must be bound to it for Raise to show
        /// anything.
        /// </summary>
        InteractionRequest<IConfirmation> newSampleInteraction = new InteractionRequest<IConfirmation>();
        #endregion

        #region DeleteRecord
        /// <summary>
        /// Delete record
        /// </summary>
        private void ConfirmDeleteExecute(Animal animal)
        {
            // The title is built from the enum name, for example "Do you want to delete record ?".
            deleteInteraction.Raise(
                new Confirmation { Content = animal, Title = "Do you want to " + InteractionType.Delete.ToString().ToLower() + " record ?" },
                c =>
                {
                    if (c.Confirmed)
                    {
                        Animal confirmedAnimal = (Animal)c.Content;
                        // reset navi cicled props
                        confirmedAnimal.ResetNavigation();

                        // Deletion goes through Animal.Commands2[2], so this depends on that
                        // list's order.
                        Animal.Commands2[2].Command.Execute(confirmedAnimal);
                        string confirmationResult = c.Confirmed ? "The user accepted." : "The user cancelled.";
                    }
                });
        }
        InteractionRequest<IConfirmation> deleteInteraction = new InteractionRequest<IConfirmation>();
        #endregion

        #region ExecuteCommands-Asynchrone

        /// <summary>
        /// Insert single record
        /// </summary>
        public async Task AddEntity()
        {
            // Because the catch only shows a message, a failed insert leaves no log entry.
            try
            {
                IDbService dbService = new DbService();
                using (ClisCtx ctx = new ClisCtx())
                {
                    // Navigation is reset on this instance before it is handed to InsertAsync.
                    this.ResetDictNavi();
                    await dbService.InsertAsync<Animal>(this, ctx);

                    // The log is written only after InsertAsync has finished, using the same
                    // service and context.
                    await Loging.LogDbAsync<Animal, RecordLog>(dbService, ctx, this, "I");
                    Loging.Log(Animal.Logger, "Animal I", this);
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Update single record
        /// </summary>
        public async Task UpdateEntity()
        {
            try
            {
                IDbService dbService = new DbService();
                using (ClisCtx ctx = new ClisCtx())
                {
                    this.ResetDictNavi();
                    await dbService.UpdateAsync<Animal>(this, ctx);

                    await Loging.LogDbAsync<Animal, RecordLog>(dbService, ctx, this, "U");
                    Loging.Log(Animal.Logger, "Animal U", this);
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Delete single record
        /// </summary>
        public async Task RemoveEntity()
        {
            try
            {
                IDbService dbService = new DbService();
                using (ClisCtx ctxS = new ClisCtx())
                {
                    // The sample ids are copied into a new list first, so the loop does not
                    // enumerate Samples directly while each sample's delete command runs.
                    foreach (int id in (new List<int>(this.Samples.Select(s => s.Id))))
                    {
                        // Each sample is re-read from the database, and an id with no matching row
                        // is skipped.
                        var entS = ctxS.Samples.FirstOrDefault(s => s.Id == id);
                        if (entS != null)
                        {
                            //delete navi
                            entS.Commands[2].Command.Execute(null);

                            // The sample's log uses ctxS, the same context in which it was loaded.
                            await Loging.LogDbAsync<Sample, RecordLog>(dbService, ctxS, entS, "D");
                            Loging.Log(Animal.Logger, "Sample D", entS);
                        }
                    }
                }

                // All samples are handled first, and the animal is then loaded and deleted in a
                // separate, new context.
                using (ClisCtx ctxA = new ClisCtx())
                {
                    // The lambda captures this local int rather than the instance.
                    int aId = this.Id;
                    var entA = ctxA.Animals.FirstOrDefault(a => a.Id == aId);
                    // If no row with this id exists, nothing is deleted or logged.
                    if (entA != null)
                    {
                        //delete record
                        await dbService.DeleteAsync<Animal>(entA, ctxA);
                        await Loging.LogDbAsync<Animal, RecordLog>(dbService, ctxA, entA, "D");
                        Loging.Log(Animal.Logger, "Animal D", entA);
                    }
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Works like AddEntity but on the passed object, and afterwards refreshes the animal UI. A
        /// non-Animal argument throws an InvalidCastException that ends up in the MessageBox.
        /// </summary>
        public async Task ExecuteInsertAsync(object objP)
        {
            try
            {
                Animal animal = (Animal)objP;
                IDbService dbService = new DbService();
                using (ClisCtx ctx = new ClisCtx())
                {
                    Animal.ResetDictNavi(animal);
                    await dbService.InsertAsync<Animal>(animal, ctx);

                    await Loging.LogDbAsync<Animal, RecordLog>(dbService, ctx, animal, "I");
                    Loging.Log(Animal.Logger, "Animal I", animal);

                    // The insert path passes 0 here, while the update path passes 1.
                    await Animal.RefreshAnimalUI(0);
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.ToString());
            }
        }
        /// <summary>
        /// Works like UpdateEntity on the passed object, followed by a UI refresh.
        /// </summary>
        public async Task ExecuteUpdateAsync(object param)
        {
            try
            {
                Animal animal = (Animal)param;
                IDbService dbService = new DbService();
                using (ClisCtx ctx = new ClisCtx())
                {
                    Animal.ResetDictNavi(animal);
                    await dbService.UpdateAsync<Animal>(animal, ctx);

                    await Loging.LogDbAsync<Animal, RecordLog>(dbService, ctx, animal, "U");
                    Loging.Log(Animal.Logger, "Animal U", animal);

                    await Animal.RefreshAnimalUI(1);
                }
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.ToString());
            }
        }
        /// <summary>
        /// Deletes the instance this is called on through RemoveEntity, samples included, and does
        /// not read param. Unlike insert and update, no UI refresh follows.
        /// </summary>
        public async Task ExecuteDeleteAsync(object param)
        {

            await RemoveEntity();
        }
        #endregion
    }
}
