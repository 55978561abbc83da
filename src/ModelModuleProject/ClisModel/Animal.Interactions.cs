/*
 * Defines how an Animal is filtered, edited, refreshed and linked to its samples in the UI.
 * FilterQuery turns the first filter row into a deferred LINQ query, and ResetNavigation and
 * ResetDictNavi swap loaded Race, Sex and Breeder objects for their foreign-key ids before saving.
 * The Interactions getter pairs Prism interaction requests with dialog trigger actions from
 * TriggerActionsFactory. Its commands show a dialog and, on confirmation, pass the animal or new
 * sample to the indexed Commands2 entries. RefreshModel reloads the animal by key from a fresh
 * ClisCtx.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interactivity;
using CsvHelper.Configuration;
using Unity;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Logging;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Animal : ICloneable, IDbId, ILabTypes<Animal>, IDictionaries, IFilter, ISlave<Sample>, ILogText,
        IDbQueryForMaster<Animal>, IDbQuery<Animal>, IInteractions<Animal>, IGroupInteractions<List<Animal>>, 
        ITypeCommands, ITypeStatus, IRefreshModel<Animal>, IViewResource, IDialogBuilder, ITypeDbId, ITypeParents<Animal, Animal>, 
        IDbName, IDataErrorInfo, ITestEntity<Animal>, IStringTableConverter, IDuplicate, IStringID<Animal>, IDataRowConverter
    {
        /// <summary>
        /// Builds the query from filters[0] only, and each non-blank field adds one Where, so all
        /// filters combine with AND. For example, AnimalName "Bel" plus Race "X" keeps animals that
        /// have samples, whose name contains "Bel" and whose race name is exactly "X". The query is
        /// deferred, so it must be enumerated while ctx is still open.
        /// </summary>
        private IQueryable<Animal> FilterQuery(DbContext ctx)
        {
            var aName = filters[0].AnimalName;
            var aIdE = filters[0].AnimalIdEqual;
            var aId = filters[0].AnimalId;
            // The base set is limited to animals with at least one sample, so animals without
            // samples never match, whatever the other filters say.
            IQueryable<Animal> animals = QueryAll(ctx).Where(a => a.Samples.Count>0);
            // Both the plain and the "Equal" id filters use a substring Contains on IdStr, so an
            // "Equal" value of "12" also matches "123".
            if (!string.IsNullOrWhiteSpace(aId)) animals = animals.Where(a => a.IdStr.Contains(aId));
            if (!string.IsNullOrWhiteSpace(aIdE)) animals = animals.Where(a => a.IdStr.Contains(aIdE));
            if (!string.IsNullOrWhiteSpace(aName)) animals = animals.Where(a => a.Name.Contains(aName));
            if (!string.IsNullOrWhiteSpace(filters[0].DofDateEqual))
            {
                // The text is parsed by Tool.GetDateTime with the fixed date as its second
                // argument, and the match is exact DateTime equality, time part included.
                var stDate = Tool.GetDateTime(filters[0].DofDateEqual, new DateTime(1410, 07, 15));
                animals = animals.Where(a => a.DateOfBirth == stDate);
            }
            if (!string.IsNullOrWhiteSpace(filters[0].DofDateLess))
            {
                var stDate = Tool.GetDateTime(filters[0].DofDateLess, new DateTime(1410, 07, 15));
                // Inclusive bound; with DofDateGreater also set, the two bounds form a closed
                // range on DateOfBirth.
                animals = animals.Where(a => a.DateOfBirth <= stDate);
            }
            if (!string.IsNullOrWhiteSpace(filters[0].DofDateGreater))
            {
                var stDate = Tool.GetDateTime(filters[0].DofDateGreater, new DateTime(1410, 07, 15));
                animals = animals.Where(a => a.DateOfBirth >= stDate);
            }
            // Race, Sex and Breeder compare names with ==, an exact match, unlike the substring
            // matches used for ids, names, blood test number and note.
            var raceF = filters[0].Race;
            if (!string.IsNullOrWhiteSpace(raceF))
                animals = animals.Where(a => a.Race.Name == raceF);
            var sexF = filters[0].Sex;
            if (!string.IsNullOrWhiteSpace(sexF))
                animals = animals.Where(a => a.Sex.Name == sexF);
            if (!string.IsNullOrWhiteSpace(filters[0].Embriotr))
            {
                // The text is turned into a nullable bool by Tool.GetNullableBool and compared as
                // a nullable, so a null result matches only animals whose Embriotransfer is null.
                var eT = Tool.GetNullableBool(filters[0].Embriotr);
                animals = animals.Where(a => a.Embriotransfer == eT);
            }
            var br = filters[0].Breeder;
            if (!string.IsNullOrWhiteSpace(br))
                animals = animals.Where(a => a.Breeder.Name == br);
            if (!string.IsNullOrWhiteSpace(filters[0].Twin))
            {
                var tw = Tool.GetNullableBool(filters[0].Twin);
                animals = animals.Where(a => a.IsTwin == tw);
            }
            if (!string.IsNullOrWhiteSpace(filters[0].Pedigree))
            {
                var ped = Tool.GetNullableBool(filters[0].Pedigree);
                animals = animals.Where(a => a.IsOriginOnPaper == ped);
            }
            var bl = filters[0].Blood;
            if (!string.IsNullOrWhiteSpace(bl)) animals = animals.Where(a => a.BloodTypeTestNr.Contains(bl));
            var nt = filters[0].Note;
            if (!string.IsNullOrWhiteSpace(nt)) animals = animals.Where(a => a.Note.Contains(nt));
            var sid = filters[0].SireId;
            if (!string.IsNullOrWhiteSpace(sid)) animals = animals.Where(a => a.Dad.IdStr.Contains(sid));
            var sn = filters[0].SireName;
            if (!string.IsNullOrWhiteSpace(sn)) animals = animals.Where(a => a.Dad.Name.Contains(sn));
            var did = filters[0].DamId;
            if (!string.IsNullOrWhiteSpace(did)) animals = animals.Where(a => a.Mom.IdStr.Contains(did));
            var dn = filters[0].DamName;
            if (!string.IsNullOrWhiteSpace(dn)) animals = animals.Where(a => a.Mom.Name.Contains(dn));
            var dsid = filters[0].SireDamId;
            // Mom.Dad is the sire of the dam, so these two filters go two levels up the pedigree.
            if (!string.IsNullOrWhiteSpace(dsid)) animals = animals.Where(a => a.Mom.Dad.IdStr.Contains(dsid));
            var dsn = filters[0].SireDamName;
            if (!string.IsNullOrWhiteSpace(dsn)) animals = animals.Where(a => a.Mom.Dad.Name.Contains(dsn));
            return animals;
        }

        /// <summary>
        /// Replaces the loaded Race, Sex and Breeder objects with their ids, found by name in
        /// RaceDb, SexDb and BreederDb, then clears them and Samples. Only the foreign keys stay,
        /// so a later insert or update of this animal saves no related objects. The interaction
        /// commands call this after the dialog is confirmed and before running the save command.
        /// </summary>
        public void ResetNavigation()
        {
            try
            {
                using (var db = new ClisCtx())
                {
                    if (Race != null)
                    {
                        RaceId = RaceDb.FirstOrDefault(s => s.Name == Race.Name).Id;
                        Race = null;
                    }
                    if (Sex != null)
                    {
                        SexId = SexDb.FirstOrDefault(s => s.Name == Sex.Name).Id;
                        Sex = null;
                    }
                    if (Breeder != null)
                    {
                        BreederId = BreederDb.FirstOrDefault(s => s.Name == Breeder.Name).Id;
                        Breeder = null;
                    }
                    if (Samples != null)
                    {
                        Samples = null;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are shown in a message box and not rethrown; any properties reset before
                // the error keep their new values.
                MessageBox.Show(e.ToString());
            }
        }

        #region ChildIds

        /// <summary>
        /// Returns the Ids of the samples whose AnimalId equals this animal's Id, read through a
        /// ClisCtx that is disposed once ToList has run; an empty list if there are none.
        /// </summary>
        public async Task<List<int>> ChildIdsAsync()
        {
            using (var ctx = new ClisCtx())
            {
                var q = ctx.Samples.Where(o => o.AnimalId == Id).Select(o => o.Id);

                return (q.ToList());
            }
        }

        /// <summary>
        /// Same query as ChildIdsAsync, run synchronously.
        /// </summary>
        public List<int> ChildIds()
        {
            using (var ctx = new ClisCtx())
            {
                var q = ctx.Samples.Where(o => o.AnimalId == Id).Select(o => o.Id);

                return (q.ToList());
            }
        }

        #endregion

        #region Interactions

        /// <summary>
        /// Each read builds new interaction requests, commands and dictionaries, so a view must
        /// take its trigger and its command from the same returned dictionary for Raise to reach
        /// that trigger.
        /// </summary>
        [NotMapped]
        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Animal>>> Interactions
        {
            get
            {
                var newInteraction = new InteractionRequest<IConfirmation>();
                // The argument is not used; the dialog always starts from a new, empty Animal.
                var newCommand = new DelegateCommand<Animal>((obj) =>
                {
                    var newAnimal = new Animal();
                    // Raise shows the input dialog on the fresh instance and returns when it
                    // closes; only an explicit true runs the insert command (Commands2[0]).
                    var c = new Confirmation { Title = InteractionType.New.ToString(), Content = newAnimal };
                    newInteraction.Raise(c);
                    if (c.Confirmed != true) return;
                    newAnimal.ResetNavigation();
                    Commands2[0].Command.Execute(newAnimal);
                });
                // New and Edit share trigger action 0, the animal input dialog.
                var newInteractionDialog = new InteractionInfo<Animal>
                {
                    Command = newCommand,
                    Interaction = newInteraction,
                    TriggerAction = TriggerActionsFactory(0)
                };

                var editInteraction = new InteractionRequest<IConfirmation>();
                var editCommand = new DelegateCommand<Animal>((obj) =>
                {
                    // The dialog edits a clone, so a cancelled edit leaves the shown animal
                    // unchanged; only a confirmed clone is updated (Commands2[1]).
                    var editAnimal = obj.Clone() as Animal;
                    var c = new Confirmation { Title = InteractionType.Edit.ToString(), Content = editAnimal };
                    editInteraction.Raise(c);
                    if (c.Confirmed != true) return;
                    editAnimal.ResetNavigation();
                    Commands2[1].Command.Execute(editAnimal);
                });
                var editInteractionDialog = new InteractionInfo<Animal>
                {
                    Command = editCommand,
                    Interaction = editInteraction,
                    TriggerAction = TriggerActionsFactory(0)
                };

                var newSampleInteraction = new InteractionRequest<IConfirmation>();
                var newChildCommand = new DelegateCommand<Animal>((obj) =>
                {
                    // The dialog receives the new Sample carrying the owning animal's DbId, which it
                    // fills in and confirms; the confirmed sample is inserted by Sample.Commands2[0].
                    var sample = new Sample { AnimalId = obj.DbId };
                    var c = new Confirmation { Title = InteractionType.NewChild.ToString(), Content = sample };
                    newSampleInteraction.Raise(c);
                    if (c.Confirmed != true) return;
                    sample.ResetNavigation();
                    Sample.Commands2[0].Command.Execute(sample);
                });

                // Trigger action 1 opens the new-sample dialog and action 2 the confirmation
                // dialog.
                var newSampleInteractionDialog = new InteractionInfo<Animal>
                {
                    Command = newChildCommand,
                    Interaction = newSampleInteraction,
                    TriggerAction = TriggerActionsFactory(1)
                };

                var deleteInteraction = new InteractionRequest<IConfirmation>();
                var deleteCommand = new DelegateCommand<Animal>((obj) =>
                {
                    // Deletion needs this confirmation dialog; only Confirmed == true runs the
                    // delete command (Commands2[2]) for the animal itself.
                    var c = new Confirmation
                    {
                        Title = "WARNING!!",
                        Content =
                            "Due to decision taking you have to double confirm this kind of operation" +
                            Environment.NewLine +
                            "The disease and all its testing events will be removed from a disease registration"
                    };
                    deleteInteraction.Raise(c);
                    if (c.Confirmed != true) return;
                    Commands2[2].Command.Execute(obj);
                });
                var deleteAnimalDialog = new InteractionInfo<Animal>
                {
                    Command = deleteCommand,
                    Interaction = deleteInteraction,
                    TriggerAction = TriggerActionsFactory(2)
                };

                // Master mode offers New, Edit, NewChild and Delete; Detail mode offers the same
                // except New. Both modes share the same InteractionInfo objects.
                var interactions =
                    new Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Animal>>>
                    {
                        {
                            InteractionMode.Master, new Dictionary<InteractionType, InteractionInfo<Animal>>
                            {
                                {InteractionType.New, newInteractionDialog},
                                {InteractionType.Edit, editInteractionDialog},
                                {InteractionType.NewChild, newSampleInteractionDialog},
                                {InteractionType.Delete, deleteAnimalDialog}
                            }
                        },
                        {
                            InteractionMode.Detail, new Dictionary<InteractionType, InteractionInfo<Animal>>
                            {
                                {InteractionType.Edit, editInteractionDialog},
                                {InteractionType.NewChild, newSampleInteractionDialog},
                                {InteractionType.Delete, deleteAnimalDialog}
                            }
                        }
                    };
                return interactions;
            }
        }


        #endregion

        #region GroupInteractions

        [NotMapped]
        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Animal>>>>
            GroupInteractions
        {
            get
            {
                // Built once per instance by InteractionFactory for the Animal suite and kept in
                // groupInteractions for later reads.
                if (groupInteractions == null)
                {
                    var interDict = new InteractionFactory();
                    groupInteractions = interDict.CreateDialogDictionary<Animal>(InteractionFactory.InteractionSuite.Animal);
                }
                return groupInteractions;
            }
        } //przy[adek setera niemożliwy, bo property info jest gettera

        #endregion

        #region TypeBehavior

        /// <summary>
        /// A new list on each read, in the order Save, Update, Delete, each label paired with the
        /// command property of the same role.
        /// </summary>
        [NotMapped]
        public List<CommandInput> Commands
        {
            get
            {
                var commands = new List<CommandInput>
                {
                    new CommandInput {Label = CommandsEnum.Save, Command = InsertCommand},
                    new CommandInput {Label = CommandsEnum.Update, Command = UpdateCommand},
                    new CommandInput {Label = CommandsEnum.Delete, Command = DeleteCommand}
                };
                return commands;
            }
        }

        #region InsertCommand

        [NotMapped]
        public DelegateCommand InsertCommand
        {
            get
            {
                // Each read wraps InsertAsync and CanInsert in a new DelegateCommand. The private
                // setter ignores any value it is given.
                return DelegateCommand.FromAsyncHandler(InsertAsync, CanInsert);
            }
            private set
            {
            }
        }


        /// <summary>
        /// Always true, so the command is never disabled.
        /// </summary>
        private bool CanInsert()
        {
            return true;
        }

        private async Task InsertAsync()
        {
            return;
        }

        /// <summary>
        /// Unlike ResetNavigation, this takes each id from the navigation object itself, with no
        /// name lookup, and leaves Samples as it is.
        /// </summary>
        private void ResetDictNavi()
        {
            if (Race != null)
            {
                RaceId = Race.Id;
                Race = null;
            }
            if (Sex != null)
            {
                SexId = Sex.Id;
                Sex = null;
            }
            if (Breeder != null)
            {
                BreederId = Breeder.Id;
                Breeder = null;
            }
        }

        #endregion

        #region UpdateCommand

        [NotMapped]
        public DelegateCommand UpdateCommand
        {
            get
            {
                // A new command on each read, as for InsertCommand.
                return DelegateCommand.FromAsyncHandler(UpdateAsync, CanUpdate);
            }
            private set
            {
            }
        }

        private bool CanUpdate()
        {
            return true;
        }

        private async Task UpdateAsync()
        {
            return;
        }

        #endregion

        #region DeleteCommand

        [NotMapped]
        public DelegateCommand DeleteCommand
        {
            get
            {
                // A new command on each read, as for InsertCommand.
                return DelegateCommand.FromAsyncHandler(DeleteAsync, CanDelete);
            }
            private set
            {
            }
        }

        private bool CanDelete()
        {
            return true;
        }

        private async Task DeleteAsync()
        {
            return;
        }

        /// <summary>
        /// Static CanExecute for a parameterised command; it accepts any argument.
        /// </summary>
        private static bool CanInsert2(object obj)
        {
            return true;
        }

        /// <summary>
        /// Casts the argument with as, so a non-Animal becomes null, and the first property access
        /// in ResetDictNavi then throws into the catch below. After the navigation objects are
        /// reduced to ids, the animal is passed to Notify.TriggerInsertNotificationAsync.
        /// </summary>
        private static async Task InsertAsync2(object objP)
        {
            var obj = objP as Animal;
            try
            {
                using (var db = new ClisCtx())
                {
                    ResetDictNavi(obj);
                }
                await Notify.TriggerInsertNotificationAsync(obj);
            }
            catch (Exception e)
            {
                // The tag appended to the message names the method that failed.
                MessageBox.Show(e.ToString() + " [ Animal.InsertAsync ]");
            }
        }

        /// <summary>
        /// Same reduction as the instance ResetDictNavi, applied to the animal it is given.
        /// </summary>
        private static void ResetDictNavi(Animal obj)
        {
            if (obj.Race != null)
            {
                obj.RaceId = obj.Race.Id;
                obj.Race = null;
            }
            if (obj.Sex != null)
            {
                obj.SexId = obj.Sex.Id;
                obj.Sex = null;
            }
            if (obj.Breeder != null)
            {
                obj.BreederId = obj.Breeder.Id;
                obj.Breeder = null;
            }
        }

        /// <summary>
        /// Static CanExecute checks for update and delete; both accept any argument.
        /// </summary>
        private static bool CanUpdate(object obj)
        {
            return true;
        }

        private static bool CanDelete(object param)
        {
            return true;
        }
        #endregion

        #region Status

        /// <summary>
        /// Always the empty string, so an animal shows no status text.
        /// </summary>
        [NotMapped]
        public string Status
        {
            get
            {
                return "";
            }
        }

        #endregion

        #region RefreshUICommand

        private static bool CanRefreshUI2(object obj)
        {
            return true;
        }

        /// <summary>
        /// Ignores its argument and awaits the parameterless RefreshUIAsync.
        /// </summary>
        private static async Task RefreshUIAsync2(object objP)
        {
            await RefreshUIAsync();
        }

        #endregion

        /// <summary>
        /// Maps a number to a dialog action: 0 is the animal input dialog, 1 the new-sample dialog,
        /// 2 the confirmation dialog. Any other value gives null.
        /// </summary>
        public static TriggerAction<FrameworkElement> TriggerActionsFactory(int type)
        {
            switch (type)
            {
                case 0: return new AnimalInputDialogAction();
                case 1: return new NewSampleDialogAction();
                case 2: return new ConfirmationDialogAction();
                default: return null;
            }
        }

        #endregion

        #region RefreshModel

        /// <summary>
        /// Returns a one-item list. An Id of 0 returns this unsaved instance as it is. Otherwise
        /// FindAsync loads the row with that key, and the context is disposed before returning. If
        /// no row has that key, FindAsync yields null and the list holds a single null. On an
        /// exception, a message box is shown and the method returns null instead of a list.
        /// </summary>
        public async Task<List<Animal>> RefreshModel()
        {
            try
            {
                var list = new List<Animal>();
                var animal = this;
                if (Id != 0)
                {
                    using (var db = new ClisCtx())
                    {
                        animal = await db.Animals.FindAsync(Id);
                    }
                }
                list.Add(animal);
                return list;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + " [ Animal.RefreshModel ]");
                return null;
            }
        }

        #endregion


    }
}
