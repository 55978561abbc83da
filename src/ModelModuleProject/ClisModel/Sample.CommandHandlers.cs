/*
 * Opens confirmation dialogs for a Sample and runs the database work behind them. Each Invoke
 * method raises its own InteractionRequest. When the user confirms, it resets the record's
 * navigation and runs the matching entry of a static Commands2 table, indexed by enCommand. The
 * async handlers each open a new ClisCtx and write through DbService. Each then logs the change
 * twice: as a database RecordLog row with an action code ("I", "U" or "D"), and as text through
 * Animal.Logger. A delete runs in two phases, so a sample's tests are removed before the sample
 * itself. Any exception is shown in a MessageBox rather than passed on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using log4net;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.Db;
using VELRATOR.ToolModuleProject;
using VELRATOR.IOModuleProject;
using VELRATOR.GraphicsModuleProject;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>Sample</summary>
    public partial class Sample : ICloneable, IDuplicate, IGeneratedId, IDbId, ILabTypes<Sample>, ILogText, IDataErrorInfo,
        IStringTableConverter, IDbQueryForMaster<Sample>, IDbQuery<Sample>, IInteractions<Sample>,
        IGroupInteractions<List<Sample>>, IDialogBuilder, ITypeDbId, ITypeParent<Animal, Sample>, ITypeCommands,
        INextDbId, IRefreshModel<Sample>, IDictionaries, ITestEntity<Sample>, ISlave<Test>, ISlave<Animal>, ITypeStatus,
        IFilter, IViewResource
    {
        /*
         * Implement ITypeCommands
         */

        // One request per dialog, raised by the Invoke* methods below (as Animal keeps its own).
        InteractionRequest<IConfirmation> newInteraction = new InteractionRequest<IConfirmation>();
        InteractionRequest<IConfirmation> editInteraction = new InteractionRequest<IConfirmation>();
        InteractionRequest<IConfirmation> newTestInteraction = new InteractionRequest<IConfirmation>();
        InteractionRequest<IConfirmation> deleteInteraction = new InteractionRequest<IConfirmation>();

        /// <summary>
        /// Opens the new-record dialog on a fresh Sample. Only a confirmed dialog leads to an
        /// insert: its content is cast back, its navigation is reset and it goes to the insert
        /// command. A cancelled dialog does nothing.
        /// </summary>
        public void InvokeOnDialogClosed()
        {
            newInteraction.Raise(new Confirmation
            {
                Content = new Sample(),
                Title = InteractionType.New.ToString()
            }, c =>
            {
                if (c.Confirmed)
                {
                    var record = (Sample)c.Content;
                    record.ResetNavigation();
                    Commands2[(int)enCommand.InsertCommand].Command.Execute(record);

                    var msg = c.Confirmed ? "The user accepted." : "The user cancelled.";
                }
            });
        }

        public void InvokeOnEdit(Sample s)
        {
            // The dialog gets the caller's own instance s, not a copy. On confirm, that same
            // object is reset and passed to the update command.
            editInteraction.Raise(new Confirmation
            {
                Content = s,
                Title = InteractionType.Edit.ToString()
            }, c =>
            {
                if (c.Confirmed)
                {
                    var record = (Sample)c.Content;
                    record.ResetNavigation();
                    Commands2[(int)enCommand.UpdateCommand].Command.Execute(record);

                    var msg = c.Confirmed ? "The user accepted." : "The user cancelled.";
                }
            });
        }

        /// <summary>Sample here is a parent. So it is accessible trough it.
        /// In general - we select it (by click - it become current/must) and then press to invoke child creation dialog.</summary>
        public void InvokeOnNewChild(Sample s)
        {
            // The child Test gets both the navigation reference and the foreign key SampleId, so
            // it is linked to s before the dialog opens. TestIdStr is then called with the
            // sample's LabNr.
            var test = new Test()
            {
                Sample = s,
                SampleId = s.Id
            };
            test.TestIdStr(s.LabNr);

            newTestInteraction.Raise(new Confirmation
            {
                Content = test,
                Title = InteractionType.NewChild.ToString()
            }, c =>
            {
                if (c.Confirmed)
                {
                    var record = (Test)c.Content;
                    record.ResetNavigation();
                    // The child is inserted through Test's own static Commands2 table, not through
                    // Sample's.
                    Test.Commands2[(int)enCommand.InsertCommand].Command.Execute(record);

                    var msg = c.Confirmed ? "The user accepted." : "The user cancelled.";
                }
            });
        }

        public void InvokeOnDelete(Sample t)
        {
            // The title comes from the enum name in lower case. InteractionType.Delete gives "Do
            // you want to delete record ?".
            deleteInteraction.Raise(new Confirmation
            {
                Content = t,
                Title = $"Do you want to {InteractionType.Delete.ToString().ToLower()} record ?"
            }, c =>
            {
                if (c.Confirmed)
                {
                    var record = (Sample)c.Content;
                    record.ResetNavigation();
                    Commands2[(int)enCommand.DeleteCommand].Command.Execute(record);

                    var msg = c.Confirmed ? "The user accepted." : "The user cancelled.";
                }
            });
        }


        /*
         * Database Commands.
         * 
         * Binding command, because cannot return void from lambda, otherwize we will not be able to catch exceptions.
         */
        public async Task InsertCommandHandlerAsync(object param)
        {
            // Works on this instance; param is not read.
            var prom = this;

            try
            {
                IDbService service = new DbService();
                using (var context = new ClisCtx())
                {
                    // Dictionary navigation is reset on the instance before it is handed to
                    // InsertAsync in the same context.
                    prom.ResetDictNavi();

                    await service.InsertAsync(prom, context);

                    // The log row is written through the same service and context, after the
                    // awaited insert has finished.
                    await Loging.LogDbAsync<Sample, RecordLog>(service, context, prom, "I");
                    Loging.Log<Sample>(Animal.Logger, "Sample I", prom);
                }
            }
            catch (Exception e)
            {
                // The full exception text is shown to the user and nothing is rethrown, so the
                // returned task completes normally.
                MessageBox.Show(e.ToString());
            }
        }
        public async Task UpdateCommandHandlerAsync(object param)
        {
            var prom = this;

            try
            {
                IDbService service = new DbService();
                using (var context = new ClisCtx())
                {
                    // Unlike the insert handler, no dictionary navigation is reset before the
                    // update.
                    await service.UpdateAsync(prom, context);

                    await Loging.LogDbAsync<Sample, RecordLog>(service, context, prom, "U");
                    Loging.Log<Sample>(Animal.Logger, "Sample U", prom);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /*
         * Delete parent. Need to delete children first.
         */

        public async Task DeleteCommandHandlerAsync(object param)
        {
            try
            {
                IDbService service = new DbService();

                /*
                 * Delete children.
                 */
                using (var context = new ClisCtx())
                {
                    // The ids of the in-memory Tests collection are copied first. Each test is
                    // then loaded again by id from this context, so the entity passed to
                    // DeleteAsync comes from the context doing the delete.
                    var testIds = new List<int>();
                    foreach (var t in Tests)
                    {
                        testIds.Add(t.Id);
                    }

                    foreach (var tId in testIds)
                    {
                        var it = context.Tests.FirstOrDefault(x => x.Id == tId);

                        // A test that is no longer in the database is skipped, with no delete and
                        // no log entry.
                        if (it != null)
                        {
                            // The test delete is awaited in this context, so its log entry below
                            // is written after that delete has finished.
                            await service.DeleteAsync(it, context);
                            await Loging.LogDbAsync<Test, RecordLog>(service, context, it, "D");
                            Loging.Log<Test>(Animal.Logger, "Test D", it);
                        }
                    }
                }

                // The sample is loaded in a second context, which opens only after every child
                // delete and its logging have been awaited. This is what removes children before
                // the parent.
                using (var context = new ClisCtx())
                {
                    var sId = Id;
                    var item = context.Samples.FirstOrDefault(x => x.Id == sId);

                    // If the sample is already gone, nothing is deleted or logged, and no error is
                    // raised.
                    if (item != null)
                    {
                        await service.DeleteAsync(item, context);

                        await Loging.LogDbAsync<Sample, RecordLog>(service, context, item, "D");
                        Loging.Log<Sample>(Animal.Logger, "Sample D", item);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>This need to be static, since supporting static command.execute.</summary>
        public static async Task RefreshSampleUI(int cmdIndex)
        {
            // A command with no registered refresh targets returns at once.
            if (Commands2[cmdIndex].RefreshObj == null)
            {
                return;
            }

            /* Invoke this into avail. commands. */
            foreach (var refreshObj in Commands2[cmdIndex].RefreshObj)
            {
                await refreshObj.RefreshUI();
            }
        }

        /// <summary>
        /// A static insert path that takes the record from param instead of using this. It inserts
        /// the record, computes its statuses in the same context, logs the change and then
        /// refreshes the UI targets registered for the insert command.
        /// </summary>
        private static async Task CrudCommandHandlerAsync(object param)
        {
            try
            {
                var t = (Sample)param;
                // The param object itself is changed: after this call its Animal reference is null
                // for the caller too.
                t.Animal = null;

                IDbService service = new DbService();
                using (var context = new ClisCtx())
                {
                    Sample.ResetDictNavi(t);

                    await service.InsertAsync(t, context);

                    /* Calculate statuses and assign. */
                    await t.CalculateStatusAsync(context, service);

                    await Loging.LogDbAsync<Sample, RecordLog>(service, context, t, "I");
                    Loging.Log<Sample>(Animal.Logger, "Sample I", t);

                    // The UI refresh runs inside the using block, before the context is disposed.
                    // It is skipped when any earlier step throws.
                    await RefreshSampleUI((int)enCommand.InsertCommand);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
    }
}
