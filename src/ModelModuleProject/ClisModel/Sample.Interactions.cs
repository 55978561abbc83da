/*
 * Supplies a sample's dialogs, commands and lookup lists, and the code that writes a sample to the
 * database and reads samples back. Interactions pairs each Prism interaction request with a
 * command that raises it and a trigger action that shows it, and a confirmed dialog hands the
 * sample or a new test to a Commands2 entry. DialogInfo describes the sample's dialog fields,
 * binding each one to this instance; the combo boxes take their items from static lookup lists
 * that only GetAll fills. The insert, update and delete paths run InsertSample, UpdateSample or
 * DeleteSample on the thread pool, then call RefreshSampleUI with 0, 1 or 2 for the matching
 * operation. GetAll has to run before the combo boxes have items and before SampleData can index
 * its lookups.
 */
using System;       
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Unity;
using System.Windows;
using System.Windows.Data;
using System.Data.Entity;
using System.Windows.Interactivity;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.Db;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;
using System.Diagnostics;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Sample : ICloneable, IDuplicate, IGeneratedId, IDbId, ILabTypes<Sample>, ILogText, IDataErrorInfo, IStringTableConverter, IDbQueryForMaster<Sample>, IDbQuery<Sample>, IInteractions<Sample>, IGroupInteractions<List<Sample>>, IDialogBuilder, ITypeDbId, ITypeParent<Animal, Sample>, ITypeCommands, INextDbId, IRefreshModel<Sample>, IDictionaries, ITestEntity<Sample>, ISlave<Test>, ISlave<Animal>, ITypeStatus, IFilter, IViewResource
    #region Data definition
    #region fields
    {
        /// <summary>
        /// Each read builds new requests and commands, so a caller that reads it twice gets two
        /// separate sets. The same editInfo, newTestInfo and deleteInfo objects go into both the
        /// master and slave dictionaries.
        /// </summary>
        [NotMapped]
        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Sample>>> Interactions
        {
            get
            {
                // The command raises this request with a Confirmation whose Content is the sample.
                // The callback passed to Raise runs after the dialog closes, with the Confirmed
                // flag the dialog set.
                var newInteraction = new InteractionRequest<IConfirmation>();
                var newCommand = new DelegateCommand<Sample>((obj) =>
                {
                    // Each New fills a fresh sample, as Sample.CommandHandlers' InvokeOnDialogClosed does (the menu's
                    // parameter is one sample for every click, left holding the last one entered).
                    obj = new Sample();
                    newInteraction.Raise(
                    new Confirmation
                    {
                        Title = "New",
                        Content = obj,

                    },
                        c =>
                        {
                            // As Sample.CommandHandlers' Invoke* do: only a confirmed dialog runs the command.
                            if (c.Confirmed) { obj.ResetNavigation(); Commands2[(int)enCommand.InsertCommand].Command.Execute(obj); }
                        });
                });
                // TriggerActionsFactory(0) returns a SampleInputDialogAction, so New and Edit use
                // the same input dialog.
                InteractionInfo<Sample> newInfo = new InteractionInfo<Sample>
                {
                    Command = newCommand,
                    Interaction = newInteraction,
                    TriggerAction = TriggerActionsFactory(0)
                };
                var editInteraction = new InteractionRequest<IConfirmation>();
                // Edit works on the sample passed as the command parameter, not on a copy, and
                // hands that same instance to the update command once it is confirmed.
                var editCommand = new DelegateCommand<Sample>((obj) =>
                {
                    editInteraction.Raise(
                    new Confirmation
                    {
                        Title = "Edit",
                        Content = obj,
                    },
                        c => { if (c.Confirmed) { obj.ResetNavigation(); Commands2[(int)enCommand.UpdateCommand].Command.Execute(obj); } });
                });
                InteractionInfo<Sample> editInfo = new InteractionInfo<Sample>
                {
                    Command = editCommand,
                    Interaction = editInteraction,
                    TriggerAction = TriggerActionsFactory(0)
                };
                var newTestInteraction = new InteractionRequest<IConfirmation>();
                var newTestCommand = new DelegateCommand<Sample>((obj) =>
                {
                    // The new test dialog (NewTestDialogAction) takes a Test of this sample, numbered
                    // as Sample.CommandHandlers' InvokeOnNewChild numbers it; a confirmed test is inserted.
                    var test = new Test { Sample = obj, SampleId = obj.Id };
                    test.TestIdStr(obj.LabNr);
                    newTestInteraction.Raise(
                    new Confirmation
                    {
                        Title = "Div",
                        Content = test,

                    },
                        c => { if (c.Confirmed) { test.ResetNavigation(); Test.Commands2[(int)enCommand.InsertCommand].Command.Execute(test); } });
                });
                // TriggerActionsFactory(1) returns a NewTestDialogAction, the dialog that shows
                // the Test raised above.
                InteractionInfo<Sample> newTestInfo = new InteractionInfo<Sample>
                {
                    Command = newTestCommand,
                    Interaction = newTestInteraction,
                    TriggerAction = TriggerActionsFactory(1)
                };
                var deleteInteraction = new InteractionRequest<IConfirmation>();
                // Delete only asks for confirmation on the sample passed in. The check that
                // refuses deletion of a sample with tests is made later, in DeleteAsync.
                var deleteCommand = new DelegateCommand<Sample>((obj) =>
                {
                    deleteInteraction.Raise(
                    new Confirmation
                    {
                        Title = "Delete",
                        Content = obj,

                    },
                        c =>
                        {
                            if (c.Confirmed) { obj.ResetNavigation(); Commands2[(int)enCommand.DeleteCommand].Command.Execute(obj); }
                        });
                });
                // TriggerActionsFactory(2) returns a ConfirmationDialogAction, a plain yes or no
                // dialog with no input fields.
                InteractionInfo<Sample> deleteInfo = new InteractionInfo<Sample>
                {
                    Command = deleteCommand,
                    Interaction = deleteInteraction,
                    TriggerAction = TriggerActionsFactory(2)

                };
                // Master mode offers New, Edit, NewChild and Delete. Slave mode offers the same
                // entries except New, so no sample can be created from the slave set.
                Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Sample>>> interactions = new Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Sample>>>();
                Dictionary<InteractionType, InteractionInfo<Sample>> masterDict = new Dictionary<InteractionType, InteractionInfo<Sample>>();
                Dictionary<InteractionType, InteractionInfo<Sample>> slaveDict = new Dictionary<InteractionType, InteractionInfo<Sample>>();
                masterDict.Add(InteractionType.New, newInfo);
                masterDict.Add(InteractionType.Edit, editInfo);
                masterDict.Add(InteractionType.NewChild, newTestInfo);
                masterDict.Add(InteractionType.Delete, deleteInfo);
                slaveDict.Add(InteractionType.Edit, editInfo);
                slaveDict.Add(InteractionType.NewChild, newTestInfo);
                slaveDict.Add(InteractionType.Delete, deleteInfo);
                interactions.Add(InteractionMode.Master, masterDict);
                interactions.Add(InteractionMode.Slave, slaveDict);
                return interactions;
            }
        }
        [NotMapped]
        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Sample>>>> GroupInteractions
        {
            get
            {
                // The dictionary is built on the first read and then reused for as long as the
                // field holds it, unlike Interactions, which rebuilds on every read.
                if (groupInteractions == null)
                {
                    InteractionFactory factory = new InteractionFactory();
                    groupInteractions = factory.CreateDialogDictionary<Sample>(InteractionFactory.InteractionSuite.Sample);
                }
                return groupInteractions;
            }
        }

        [NotMapped]
        public List<DialogInfo> DialogInfo
        {
            get
            {
                // Each read returns a new list of field descriptions. With
                // UpdateSourceTrigger.PropertyChanged, every change in a control writes straight
                // back to the bound property of this sample, not only when the control loses
                // focus.
                return new List<DialogInfo>
                {
                    new DialogInfo
                    {
                        // Each entry pairs a label with a control type and a binding path on this
                        // sample. For the combo boxes, SourceBinding binds with an empty path to a
                        // static lookup list, so the whole list is the items source, and it stays
                        // null until GetAll has run.
                        Label = "Sample Id",
                        ControlType = ControlType.TextBox,
                        Binding = new Binding("LabNr")
                        {
                            Source = this,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        },
                        
                    },
                    new DialogInfo
                    {
                        Label = "Sample Id (Breeder)",
                        ControlType = ControlType.TextBox,
                        Binding = new Binding("Nr")
                        {
                            Source = this,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        }
                    },

                    new DialogInfo
                    {
                        Label = "Type",
                        ControlType = ControlType.ComboBox,
                        Binding = new Binding("SampleType")
                        {
                            Source = this,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        },
                        SourceBinding = new Binding("")
                        {
                            Source = TypesDb,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        }
                    },
                    new DialogInfo
                    {
                        Label = "Status",
                        ControlType = ControlType.ComboBox,
                        Binding = new Binding("SampleStatus")
                        {
                            Source = this,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        },
                        SourceBinding = new Binding("")
                        {
                            Source = StatusDb,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        }
                    },


                    new DialogInfo
                    {
                        Label = "Collection Date",
                        ControlType = ControlType.DatePicker,
                        Binding = new Binding("CollectionDate")
                        {
                            Source = this,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,

                        },

                    },
                    new DialogInfo
                    {
                        Label = "Admission Date",
                        ControlType = ControlType.DatePicker,
                        Binding = new Binding("AdmissionDate")
                        {
                            Source = this,
                            UpdateSourceTrigger =  UpdateSourceTrigger.PropertyChanged
                        }
                    },
                    new DialogInfo
                    {
                        Label = "Isolation Date",
                        ControlType = ControlType.DatePicker,
                        Binding = new Binding("IsolationDate")
                        {
                            Source = this,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        }
                    },
                    new DialogInfo
                    {
                        Label = "Quantity",
                        ControlType = ControlType.ComboBox,
                        Binding = new Binding("Quantity")
                        {
                            Source = this,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        },
                        SourceBinding = new Binding("")
                        {
                            Source = QuantityDb,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        }
                    },
                    new DialogInfo
                    {
                        Label = "DNA Concentration",
                        ControlType = ControlType.TextBox,
                        Binding = new Binding("DNAConcentration")
                        {
                            Source = this,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        }
                    },
                    new DialogInfo
                    {
                        Label = "260280",
                        ControlType = ControlType.TextBox,
                        Binding = new Binding("nr260280")
                        {
                            Source = this,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        }
                    },
                    new DialogInfo
                    {
                        Label = "Isolate Validation",
                        ControlType = ControlType.CheckBox,
                        Binding = new Binding("IsIzolatOk")
                        {
                            Source = this,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        }
                    },
                    new DialogInfo
                    {
                        Label = "Isolate Quantity",
                        ControlType = ControlType.ComboBox,
                        Binding = new Binding("IzolatQuantity")
                        {
                            Source = this,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        },
                        SourceBinding = new Binding("")
                        {
                            Source = QuantityDb,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        }
                    },
                    new DialogInfo
                    {
                        Label = "Note",
                        ControlType = ControlType.TextBox,
                        Binding = new Binding("Note")
                        {
                            Source = this,
                            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                        }
                    },
                };
            }
        }
        /// <summary>
        /// DbId is another name for Id, so both read and write the same key.
        /// </summary>
        [NotMapped]
        public int DbId
        {
            get { return Id;}
            set { Id = value; }
        }
        #endregion fields
        #region ITypeDbId
        [NotMapped]
        public List<Animal> PotentialParents
        {
            get
            {
                // Loads every Animal row through a new context. The context is disposed when the
                // property returns, so the animals handed back are no longer tracked by it.
                using (var ctx = new ClisCtx())
                {
                    var potentialParents = ctx.Set<Animal>().Select(a => a).ToList();
                    return potentialParents;
                }

            }
        }
        #endregion ITypeDbId

        #region ITypeParent<Animal, Sample>

        [NotMapped]
        public Animal Parent
        {
            get { return Animal; }
            set { Animal = value; }
        }

        /// <summary>
        /// The getter widens AnimalId to int?. The setter reads value.Value, so assigning null
        /// throws InvalidOperationException.
        /// </summary>
        [NotMapped]
        public int? ParentDbId
        {
            get { return AnimalId; }
            set { AnimalId = value.Value; }
        }

        public string ParentLabel { get { return "Animal parent: "; } }
        #endregion ITypeParent<Animal, Sample>

        #region ITypeCommand
        [NotMapped]
        public List<CommandInput> Commands
        {
            get
            {
                // Each read creates new command objects, because InsertCommand, UpdateCommand and
                // DeleteCommand build a new DelegateCommand on every get. The labels map to them
                // as Save to insert, Update to update and Delete to delete.
                return new List<CommandInput>()
                {
                    new CommandInput()
                    {
                        Label = CommandsEnum.Save,
                        Command = InsertCommand,
                    },
                    new CommandInput()
                    {
                        Label = CommandsEnum.Update,
                        Command = UpdateCommand,
                    },
                    new CommandInput()
                    {
                        Label = CommandsEnum.Delete,
                        Command = DeleteCommand,
                    },
                };
            }
        }
        #endregion ITypeCommand
        #region Commands
        #region Insert command
        [NotMapped]
        public DelegateCommand InsertCommand
        {
            get
            {
                // FromAsyncHandler wraps the awaited InsertAsync. CanInsert always returns true,
                // so the command is always enabled.
                return DelegateCommand.FromAsyncHandler(async () => await InsertAsync(), CanInsert);
            }
            private set { }
        }
        private bool CanInsert()
        {
            return true;
        }
        /// <summary>
        /// First checks in a separate context that no stored sample has this LabNr. If one is
        /// found, it shows a message and returns before any insert. Otherwise it runs InsertSample
        /// with this sample and then RefreshSampleUI(0), each awaited on the thread pool.
        /// </summary>
        private async System.Threading.Tasks.Task InsertAsync()
        {
            bool check = true;
            using (var ctxCheckUnicity = new ClisCtx())
            {
                if (ctxCheckUnicity.Samples.Where(s => s.LabNr == LabNr).Any())
                {
                    MessageBox.Show(
                        "The sample " + LabNr + " exists already in the database. Operation cancelled");
                    check = false;
                }
            }
            if (!check)
            {
                return;
            }
            try
            {
                IDbService dal = new DbService();
                using (var ctx = new ClisCtx())
                {
                    // InsertSample receives this sample and the DbService.
                    await Task.Run(() => InsertSample(this, dal));
                }
                await Task.Run(() => RefreshSampleUI(0));
            }
            catch (Exception e)
            {
                // Writes the exception message and stack trace to the Windows event log under the
                // source "Sample Insertion". If writing the entry fails, the inner catch swallows
                // that error so the message box below is still shown.
                try
                {
                    EventLog eventLog = new EventLog();
                    eventLog.Source = "Sample Insertion";
                    eventLog.WriteEntry(e.Message + " || " + e.StackTrace);
                }
                catch (Exception)
                {
                }
                MessageBox.Show(e.Message);
            }

        }
        #region Find child Id
        /// <summary>
        /// For each of the four lookup navigations that is set, copies its Id into the matching
        /// foreign-key property and clears the navigation, leaving only the key values on the
        /// sample. A navigation that is already null leaves its key unchanged.
        /// </summary>
        private void ResetDictNavi()
        {
            if (SampleType != null)
            {
                SampleTypeId = SampleType.Id;
                SampleType = null;
            }
            if (SampleStatus != null)
            {
                SampleStatusId = SampleStatus.Id;
                SampleStatus = null;
            }
            if (Quantity != null)
            {
                QuantityId = Quantity.Id;
                Quantity = null;
            }
            if (IzolatQuantity != null)
            {
                IzolatQuantityId = IzolatQuantity.Id;
                IzolatQuantity = null;
            }
        }
        #endregion Find child Id
        #endregion Insert command
        #region Update command
        [NotMapped]
        public DelegateCommand UpdateCommand
        {
            get
            {
                // Like InsertCommand, this builds a new command on every get, and CanUpdate always
                // returns true.
                return DelegateCommand.FromAsyncHandler(async () => await UpdateAsync(), CanUpdate);
            }
            private set { }
        }
        private bool CanUpdate()
        {
            return true;
        }
        /// <summary>
        /// Runs UpdateSample and then RefreshSampleUI(1). Unlike InsertAsync, there is no LabNr
        /// check and no exception handling here.
        /// </summary>
        private async System.Threading.Tasks.Task UpdateAsync()
        {
            IDbService dal = new DbService();
            using (var ctx = new ClisCtx())
            {
                await Task.Run(() => UpdateSample(this, dal));
            }
            await Task.Run(() => RefreshSampleUI(1));
        }

        #endregion Update command

        #region Delete command
        [NotMapped]
        public DelegateCommand DeleteCommand
        {
            get
            {
                return DelegateCommand.FromAsyncHandler(async () => await DeleteAsync(), CanDelete);
            }
            private set { }
        }
        private bool CanDelete()
        {
            return true;
        }
        private async System.Threading.Tasks.Task DeleteAsync()
        {
            IDbService dal = new DbService();
            bool check = true;
            using (var ctxCheckTestedState = new ClisCtx())
            {
                // Tests are included so the count reflects the rows in the database. A sample
                // whose Id is not found, or with one or more tests, is never deleted.
                Sample selectedSample = ctxCheckTestedState.Samples.Include(t => t.Tests).Where(t => t.Id == Id).FirstOrDefault();
                // A sample that is not found is skipped without any message. Only a sample that
                // has tests produces a message.
                if (selectedSample == null)
                {
                    check = false;
                }
                else if (selectedSample.Tests != null && selectedSample.Tests.Count > 0)
                {
                    MessageBox.Show(
                        "The sample " + LabNr + " has tests. It cannot be deleted. Operation cancelled");
                    check = false;
                }
            }
            if (check)
            {
                using (var ctx = new ClisCtx())
                {
                    // Deletion and RefreshSampleUI(2) run only when the check above passed.
                    await Task.Run(() => DeleteSample(this, dal));

                }
                await Task.Run(() => RefreshSampleUI(2));

            }
        }
        #endregion Delete command
        #endregion Commands

        #region Methods

        /// <summary>
        /// The static handlers take an object parameter and cast it with as, so a parameter of
        /// another type gives null, and reading .Sample then throws NullReferenceException.
        /// </summary>
        private static bool CanInsert2(object param) { return true; }

        /// <summary>
        /// Does the same as InsertAsync but without the LabNr uniqueness check or any exception
        /// handling, and uses the DbService carried in the argument.
        /// </summary>
        private async static System.Threading.Tasks.Task InsertAsync2(object param)
        {
            Sample obj = (param as SampleInsertionEventArgs).Sample;
            using (var ctx = new ClisCtx())
            {
                IDbService dal = (param as SampleInsertionEventArgs).Dal;
                await Task.Run(() => InsertSample(obj, dal));
            }
            await Task.Run(() => RefreshSampleUI(0));
        }
        #region Post Insertion
        /// <summary>
        /// Static form of ResetDictNavi, doing the same thing on the sample that is passed in
        /// instead of on this instance.
        /// </summary>
        private static void ResetDictNavi(Sample obj)
        {
            if (obj.SampleType != null)
            {
                obj.SampleTypeId = obj.SampleType.Id;
                obj.SampleType = null;
            }
            if (obj.SampleStatus != null)
            {
                obj.SampleStatusId = obj.SampleStatus.Id;
                obj.SampleStatus = null;
            }
            if (obj.Quantity != null)
            {
                obj.QuantityId = obj.Quantity.Id;
                obj.Quantity = null;
            }
            if (obj.IzolatQuantity != null)
            {
                obj.IzolatQuantityId = obj.IzolatQuantity.Id;
                obj.IzolatQuantity = null;
            }
        }

        #endregion Post Insertion
        private static bool CanUpdate2(object param) { return true; }
        private async static System.Threading.Tasks.Task UpdateAsync2(object param)
        {
            Sample obj = (param as SampleUpdateEventArgs).Sample;
            using (var ctx = new ClisCtx())
            {
                IDbService dal = (param as SampleUpdateEventArgs).Dal;
                await Task.Run(() => UpdateSample(obj, dal));

            }
            await Task.Run(() => RefreshSampleUI(1));
        }
        private static bool CanDelete2(object param) { return true; }
        /// <summary>
        /// Reads a SampleUpdateEventArgs, the same argument type UpdateAsync2 uses, then runs
        /// DeleteSample and RefreshSampleUI(2). No check for existing tests is made on this path.
        /// </summary>
        private async static System.Threading.Tasks.Task DeleteAsync2(object param)
        {
            Sample obj = (param as SampleUpdateEventArgs).Sample;
            using (var ctx = new ClisCtx())
            {
                IDbService dal = (param as SampleUpdateEventArgs).Dal;
                await Task.Run(() => DeleteSample(obj, dal));

            }
            await Task.Run(() => RefreshSampleUI(2));
        }
        /// <summary>
        /// Returns 1 when there are no samples. Otherwise it drops the first three characters of
        /// every LabNr, parses the rest as an int and returns the largest plus one. For example,
        /// LabNr values ABC7 and ABC12 give 7 and 12, so it returns 13. If any remainder is not a
        /// whole number, int.Parse throws FormatException.
        /// </summary>
        public static int? NextDbIdS()
        {
            using (var ctx = new ClisCtx())
            {
                if (ctx.Samples == null)
                {
                    return 1;
                }
                if (ctx.Samples.Count() == 0)
                {
                    return 1;
                }
                // The Substring call is part of the query and is applied by the database before
                // ToList; the parsing happens afterwards in memory.
                var animalIds = ctx.Samples.Select(sample => sample.LabNr.Substring(3, (sample.LabNr.Length - 3))).ToList();
                var nextId = animalIds.Select(nr => int.Parse(nr)).Max() + 1;
                return nextId;
            }
        }
        /// <summary>
        /// Instance form of NextDbIdS with the same steps, so both return the same number for the
        /// same data.
        /// </summary>
        public int? NextDbId()
        {
            using (var ctx = new ClisCtx())
            {
                if (ctx.Samples == null)
                {
                    return 1;
                }
                if (ctx.Samples.Count() == 0)
                {
                    return 1;
                }
                var animalIds = ctx.Samples.Select(sample => sample.LabNr.Substring(3, (sample.LabNr.Length - 3))).ToList();
                var nextId = animalIds.Select(nr => int.Parse(nr)).Max() + 1;
                return nextId;
            }
        }
        /// <summary>
        /// Maps 0 to the sample input dialog, 1 to the new test dialog and 2 to the confirmation
        /// dialog. Any other value gives null.
        /// </summary>
        public static TriggerAction<FrameworkElement> TriggerActionsFactory(int type)
        {
            switch (type)
            {
                case 0:
                    return new SampleInputDialogAction();
                case 1:
                    return new NewTestDialogAction();
                case 2:
                    return new ConfirmationDialogAction();
                default:
                    return null;
            }
        }
        public async Task<List<Sample>> RefreshModel()
        {
            using (var ctx = new ClisCtx())
            {
                // Loads every sample together with its four lookups, its animal and its tests, so
                // the returned entities still have these filled after the context is disposed.
                var samples = ctx.Samples.Select(a => a).Include("SampleType").Include("SampleStatus").Include("Quantity").Include("IzolatQuantity").Include("Animal").Include("Tests").ToList();
                // Keeps at most the first 100 samples in the order the query returned them. For
                // example, 250 rows give rows 0 to 99, and 40 rows are all kept.
                var pageSamples = samples.Count < 100 ? samples : samples.GetRange(0, 100);
                return pageSamples;
            }
        }
        /// <summary>
        /// Runs GetAll on the thread pool and then returns a fixed status text.
        /// </summary>
        public async Task<string> GetAllAsync()
        {
            await Task.Run(() => GetAll());
            return "Types retrieved";
        }
        /// <summary>
        /// Replaces each static lookup list with a new list filled from its table, in the order
        /// types, statuses, then quantities. Code that kept a reference to an earlier list keeps
        /// the old contents.
        /// </summary>
        public static void GetAll()
        {
            IDbService dal = new DbService();
            using (var ctx = new ClisCtx())
            {
                var types = dal.GetItems<SampleType>(ctx);
                typesDb = new List<SampleType>();
                typesDb.AddRange(types);
                var statuses = dal.GetItems<SampleStatus>(ctx);
                statusDb = new List<SampleStatus>();
                statusDb.AddRange(statuses);
                var quantities = dal.GetItems<Quantity>(ctx);
                quantityDb = new List<Quantity>();
                quantityDb.AddRange(quantities);
            }
        }
        /// <summary>
        /// Runs InsertAll for statuses, then types, then quantities. Each call awaits the one
        /// before it, so they share the one context one at a time. The method returns an empty
        /// string.
        /// </summary>
        public async Task<string> AddAllAsync()
        {
            using (var ctx = new ClisCtx())
            {
                await Task.Run(() => SampleStatus.InsertAll(ctx));
                await Task.Run(() => SampleType.InsertAll(ctx));
                await Task.Run(() => Quantity.InsertAll(ctx));
            }
            return "";
        }
        #endregion Methods

        #region Data dictionaries

        /// <summary>
        /// These lookup lists are static, so every sample and every dialog reads the same lists
        /// that GetAll last filled.
        /// </summary>
        [NotMapped]
        public static List<SampleType> TypesDb { get { return typesDb; } }
        [NotMapped]
        public static List<SampleStatus> StatusDb { get { return statusDb; } }
        [NotMapped]
        public static List<Quantity> QuantityDb { get { return quantityDb; } }
        #endregion Data dictionaries
        #region Entity with data for debugging & Testing
        /// <summary>
        /// Each read builds a new object graph through SampleTestAnimal. RandomEntity returns the
        /// same kind of graph, not a random one.
        /// </summary>
        [NotMapped]
        public Sample TestEntity
        {
            get
            {
                return SampleTestAnimal();
            }
        }

        [NotMapped]
        public Sample RandomEntity
        {
            get
            {
                return TestEntity;
            }
        }

        [NotMapped]
        public List<Sample> Family => new List<Sample> { SampleTestAnimal() };
        #endregion Entity with data for debugging & Testing


        /// <summary>
        /// Indexes TypesDb[0], StatusDb[0], QuantityDb[0] and QuantityDb[1], so GetAll must have
        /// run and loaded at least one type, one status and two quantities. Otherwise this throws.
        /// </summary>
        public static Sample SampleData()
        {
            return new Sample()
            {
                Id = 0,
                LabNr = "SPG1",
                Nr = "DNA1",
                CollectionDate = new DateTime(2015, 03, 05),
                AdmissionDate = new DateTime(2015, 03, 15),
                IsolationDate = new DateTime(2015, 03, 25),
                Note = "Jane Roe",
                SampleType = TypesDb[0],
                SampleStatus = StatusDb[0],
                Quantity = QuantityDb[0],
                IzolatQuantity = QuantityDb[1],
                DNAConcentration = 162.30,
                IsIzolatOk = true,
                IsTested = false,
                nr260280 = 50.93
            };
        }
        /// <summary>
        /// Adds one test to the new sample's Tests, which relies on Tests being non-null on a newly
        /// built Sample.
        /// </summary>
        private static Sample SampleTest()
        {
            var sample = SampleData();
            var test = Test.TestData();
            sample.Tests.Add(test);
            return sample;

        }
        /// <summary>
        /// Links the graph in both directions: the test points to the sample, the sample lists the
        /// test, the animal lists the sample, and the sample points to the animal.
        /// </summary>
        private static Sample SampleTestAnimal()
        {
            var sample = SampleData();
            var test = Test.TestData();
            var animal = Animal.AnimalFamily();
            test.Sample = sample;
            sample.Tests.Add(test);
            animal.Samples.Add(sample);
            sample.Animal = animal;
            return sample;
        }
        /// <summary>
        /// Returns the Tests list itself, so anything a caller adds to or removes from it changes
        /// this sample's tests.
        /// </summary>
        [NotMapped]
        List<Test> ISlave<Test>.Slave
        {
            get
            {
                return Tests;
            }
        }

        /// <summary>
        /// Wraps Animal in a new one-element list. When Animal is null, the list holds a single
        /// null.
        /// </summary>
        [NotMapped]
        List<Animal> ISlave<Animal>.Slave
        {
            get
            {
                return new List<Animal>() { Animal };
            }
        }
        [NotMapped]
        public string Status
        {
            // Maps the status name to a colour by exact, case-sensitive match. A missing
            // SampleStatus becomes an empty name and falls to the default. For example, ISOLATED
            // SAMPLE gives Yellow, while isolated sample gives Black.
            get
            {
                string status = SampleStatus != null ? SampleStatus.Name : "";
                switch (status)
                {
                    case ("NEW SAMPLE"):
                        return "Red";

                    case ("ISOLATED SAMPLE"):
                        return "Yellow";

                    case ("TESTED SAMPLE"):
                        return "Green";

                    case ("ERROR"):
                        return "Black";

                    default:
                        return "Black";

                }
            }
        }

        /// <summary>
        /// Each call adds a new SampleFilter to filters and returns it, so repeated calls add more
        /// filters.
        /// </summary>
        public IFilter RegisterNewFilter()
        {
            var filter = new SampleFilter();
            filters.Add(filter);
            return filter;
        }
    }
    #endregion Data definition
    /// <summary>
    /// Carries the sample and the DbService to InsertAsync2 through its object parameter.
    /// </summary>
    class SampleInsertionEventArgs
    {
        public Sample Sample { get; set; }
        public IDbService Dal { get; set; }
    }
    /// <summary>
    /// Carries the sample and the DbService to both UpdateAsync2 and DeleteAsync2.
    /// </summary>
    class SampleUpdateEventArgs
    {
        public Sample Sample { get; set; }
        public IDbService Dal { get; set; }
    }
}
