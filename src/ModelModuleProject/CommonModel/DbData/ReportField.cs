/*
 * Stores report fields (a name and a text) in the ReportFields table and supplies what the generic
 * screens need to show and edit them: dialog layouts, grid columns, menus, trigger actions and
 * interaction tables. The static constructor puts a refresh entry followed by insert, update and
 * delete commands into the shared Commands2 list; each command opens its own context, writes the
 * record and a database log entry, writes to the logger and then refreshes the UI. Listing,
 * paging, counting and filtering all start from QueryAll, with FilterQuery narrowing by name and
 * text. Equality and hashing go through ToString, which is the Id.
 */
using VELRATOR.GraphicsModuleProject;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CMModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.CommonModel.InteractionBuilder;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using VELRATOR.ToolModuleProject;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    [System.ComponentModel.DataAnnotations.Schema.Table("ReportFields")]
    public class ReportField : NamedDictionary,
        IDialogBuilder3,
        ITriggerFactory,
        IGroupInteractions<System.Collections.Generic.List<ReportField>>,
        IInteractions<ReportField>,
        IViewResourceMS, ITypeCommands,
        ILogText, IDbQueryForMaster2<ReportField, ReportFieldFilter>,
        IDbQuery<ReportField>
    {
        /// <summary>
        /// Backing field for Label; it stays null until the first read of Label fills it.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> label;

        /// <summary>
        /// Per-instance cache of the master interaction table, built on first access by the
        /// explicit Interactions getter.
        /// </summary>
        private Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<ReportField>>> interactions = null;

        /// <summary>
        /// Per-instance cache for GroupInteractions, filled on first access.
        /// </summary>
        private Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<ReportField>>>> groupInteractions = null;

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public static System.Collections.Generic.Dictionary<string, string> Label
        {
            get
            {
                // Built once on first read and then reused by every caller, including the text
                // builders below that pass Label with a property key.
                if (label == null)
                {
                    label = new Dictionary<string, string>()
                    {
                        { "Id", "Id w bazie" },
                        { "Name", "Nazwa" },
                        { "Text", "Tekst" },
                    };
                }

                return label;
            }
        }

        System.Collections.Generic.Dictionary<DialogType, System.Collections.Generic.List<ControlListInfo>> IDialogBuilder3.DialogInfo
        {
            // A new dictionary is built on every read, so each dialog request gets fresh control
            // bindings.
            get =>
            new Dictionary<DialogType, List<ControlListInfo>>()
        {
                { DialogType.New, BuildInsertDialogBinding() },
                { DialogType.Edit, BuildEditDialogBinding() },
        };
        }

        private System.Collections.Generic.List<ControlListInfo> BuildEditDialogBinding()
        {
            // The edit dialog has the same Name and Text fields as the insert dialog, so the
            // insert layout is reused.
            return BuildInsertDialogBinding();
        }

        private System.Collections.Generic.List<ControlListInfo> BuildInsertDialogBinding()
        {
            return new System.Collections.Generic.List<ControlListInfo>()
            {
                new ControlListInfo()
                {
                    // One vertical group bound to this instance: a single-line box for Name and a
                    // multiline box for Text.
                    ControlType = GroupControlType.SingleControlList,
                    ControlList = new List<ControlInfo>() {
                        CommonModelImp2.ControlInfoHelper2.TextBinding(
                            ControlType.TextBox,  Note.Label,  "Name", this),
                        CommonModelImp2.ControlInfoHelper2.TextBinding(
                            ControlType.MultilineTextBox,  Note.Label,  "Text", this),
                    },
                    Orientation = Orientation.Vertical
                },
            };
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<ReportField>>> IInteractions<ReportField>.Interactions
        {
            get
            {
                // Built only once per instance from the global container, so later changes to that
                // container do not reach a table that is already built.
                if (interactions == null)
                {
                    var bd = new InteractionBuilderDialogMS<ReportField>(SIGlobal.Container);
                    interactions = bd.Interactions(InteractionMode.Master);
                }

                return interactions;
            }
        }

        TriggerAction<FrameworkElement> ITriggerFactory.TriggerActionsFactory(int type)
        {
            return TriggerActionsFactory(type);
        }

        public static TriggerAction<FrameworkElement> TriggerActionsFactory(int type)
        {
            // 0 gives the insert dialog action, 1 the edit dialog action and 2 the confirmation
            // dialog; any other value, such as 3 or -1, gives null, which callers must handle.
            switch (type)
            {
                case 0:
                    return new ReportFieldInputDialogAction();
                case 1:
                    return new ReportFieldEditDialogAction();
                case 2:
                    return new ConfirmationDialogAction();
                default:
                    return null;
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<ReportField>>>> GroupInteractions
        {
            get
            {
                // Built once per instance, the same way as the single-item interactions.
                if (groupInteractions == null)
                {
                    var bd = new GroupInteractionsBuilder<ReportField>(SIGlobal.Container);
                    groupInteractions = bd.CreateDialogDictionary();
                }

                return groupInteractions;
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        Dictionary<GraphicStyle, List<ColumnResource>> IViewResourceMS.ColumnResources
        {
            get
            {
                // Both graphic styles get the same list instance, so the grid columns look the
                // same in either style.
                var style1 = ProduceStyle1();
                return new Dictionary<GraphicStyle, List<ColumnResource>>()
                {
                    { GraphicStyle.FirstIteration, style1 },
                    { GraphicStyle.SecondIteration, style1 }
                };
            }
        }

        private static List<ColumnResource> ProduceStyle1()
        {
            // The dictionary is loaded again on every call, so each read of ColumnResources builds
            // new column resources.
            var dictionary = new ResourceDictionary()
            {
                Source = new System.Uri("/VELRATOR;component/ModelModuleProject/CommonModel/DbData/ReportField/ViewResources/ReportFieldDataGridDictionaryGenerated.xaml", UriKind.RelativeOrAbsolute),
            };

            var dictionary2 = new ResourceDictionary()
            {
                Source = new System.Uri("/VELRATOR;component/GraphicsModuleProject/Wpf/Resources/DataGrid/CommonStyles.xaml", UriKind.RelativeOrAbsolute),
            };

            List<ColumnResource> lst = DataGridDictionary2Resources(dictionary);
            return lst;
        }

        private static List<ColumnResource> DataGridDictionary2Resources(ResourceDictionary dictionary)
        {
            var lst = new List<ColumnResource>()
            {
                new ColumnResource()
                {
                    // Columns come out in this order, Name then Text, and each takes its filter
                    // header and cell template from the dictionary by key.
                    HeaderTemplate = (DataTemplate)dictionary["NameFFilter"],
                    CellTemplate = (DataTemplate)dictionary["NameFCell"]
                },

                new ColumnResource()
                {
                    HeaderTemplate = (DataTemplate)dictionary["TextFFilter"],
                    CellTemplate = (DataTemplate)dictionary["TextFCell"]
                },
            };
            return lst;
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        List<MenuItem> IViewResourceMS.MasterMenuResources
        {
            get
            {
                // The menu dictionary is loaded on every read; the master menu offers New, Edit
                // and group Delete in that order.
                var rd = new ResourceDictionary() { Source = new Uri("/VELRATOR;component/ModelModuleProject/CommonModel/DbData/ReportField/ViewResources/Menu/Menu.xaml", UriKind.RelativeOrAbsolute) };
                var mcms = new List<MenuItem>();
                var mta = new List<MenuItem>() { (MenuItem)rd["Master_New"], (MenuItem)rd["Master_Edit"], (MenuItem)rd["Master_DeleteGroup"] };
                mcms.AddRange(mta);
                return mcms;
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        List<MenuItem> IViewResourceMS.SlaveMenuResources
        {
            get
            {
                // Detail rows have no menu, so an empty list is returned.
                var mcms = new List<MenuItem>();
                return mcms;
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public List<CommandInput> Commands
        {
            get
            {
                // Every instance returns the same static list, so the commands are shared across
                // all report fields.
                return Commands2;
            }
        }

        private static bool CanInsert(ReportField obj) { return true; }

        public static async Task InsertAsync(ReportField obj)
        {
            try
            {
                // The insert and its database log entry share one context, so both use the same
                // connection; the context is disposed before the logger and the UI refresh run.
                IDbService dal = new DbService();
                using (var ctx = new SICtx())
                {
                    await dal.InsertAsync(obj, ctx);
                    await Loging.LogDbAsync<ReportField, RecordLog>(dal, ctx, obj, "I");
                }

                Loging.Log<ReportField>(SIGlobal.Logger, "ReportField I", obj);
                // The numbers 1, 2 and 3 passed here and in the update and delete paths match the
                // positions of the insert, update and delete entries that the static constructor
                // adds to Commands2; keep them in step if that order changes.
                await CommonModelImp2.RefreshUIAfterCmdAsync(Commands2, 1);
            }
            catch (Exception e)
            {
                // Any failure from the database, the logging or the refresh is shown in a message
                // box and not rethrown, so the command's task still completes normally.
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public static System.Collections.Generic.List<CommandInput> Commands2 = new System.Collections.Generic.List<CommandInput>();

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public static AwaitableDelegateCommand<ReportField> InsertCommand =
            new AwaitableDelegateCommand<ReportField>(InsertAsync, CanInsert);

        private static bool CanUpdate(object obj) { return true; }

        public static async Task UpdateAsync(object param)
        {
            try
            {
                // The parameter is cast without a type check; anything that is not a ReportField
                // throws, and that exception is shown in the message box below.
                var obj = (ReportField)param;
                IDbService dal = new DbService();
                using (var ctx = new SICtx())
                {
                    await dal.UpdateAsync(obj, ctx);
                    await Loging.LogDbAsync<ReportField, RecordLog>(dal, ctx, obj, "U");
                }

                Loging.Log<ReportField>(SIGlobal.Logger, "ReportField U", obj);
                await CommonModelImp2.RefreshUIAfterCmdAsync(Commands2, 2);
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public static AsyncDelegateCommand UpdateCommand =
            new AsyncDelegateCommand(UpdateAsync, CanUpdate);

        private static bool CanDelete(object param) { return true; }

        public static async Task DeleteAsync(object param)
        {
            try
            {
                var obj = (ReportField)param;
                IDbService dal = new DbService();
                // The database work is done in the private overload; the UI refresh runs
                // afterwards even when no matching row was found.
                await DeleteAsync(obj, dal);
                await CommonModelImp2.RefreshUIAfterCmdAsync(Commands2, 3);
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.ToString());
            }
        }

        private static async Task DeleteAsync(ReportField obj, IDbService dal)
        {
            using (var ctx = new SICtx())
            {
                // The row is loaded again by Id in this context, so the entity being deleted is
                // tracked by the same context that removes it.
                var approLst = await (from o in ctx.ReportField
                                      where o.Id == obj.Id
                                      select o).FirstOrDefaultAsync();

                // When no row has that Id, nothing is deleted and nothing is logged.
                if (approLst != null)
                {
                    await dal.DeleteAsync(approLst, ctx);
                    await Loging.LogDbAsync<ReportField, RecordLog>(dal, ctx, approLst, "D");
                    Loging.Log<ReportField>(SIGlobal.Logger, "ReportField D", approLst);
                }
            }
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public static AsyncDelegateCommand DeleteCommand =
            new AsyncDelegateCommand(DeleteAsync, CanDelete);

        static ReportField()
        {
            // Forces CommonModelImp's static constructor to run before CommonModelImp2.refreshInfo
            // is read on the next lines.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(CommonModelImp).TypeHandle);
            var insertInput = new CommandInput() { Label = CommandsEnum.Save, Command = InsertCommand, RefreshObj = new List<IRefreshUI>() };
            var updateInput = new CommandInput() { Label = CommandsEnum.Update, Command = UpdateCommand, RefreshObj = new List<IRefreshUI>() };
            var deleteInput = new CommandInput() { Label = CommandsEnum.Delete, Command = DeleteCommand, RefreshObj = new List<IRefreshUI>() };
            // Order matters: refresh is at position 0, insert at 1, update at 2 and delete at 3.
            Commands2.Add(CommonModelImp2.refreshInfo);
            Commands2.Add(insertInput);
            Commands2.Add(updateInput);
            Commands2.Add(deleteInput);
        }

        public override string ToString()
        {
            // The Id is the identity used by Equals and GetHashCode.
            return Id.ToString();
        }

        public override bool Equals(object obj)
        {
            // Two objects are equal when their ToString texts match; two ReportFields with Id 5
            // are equal even if their Name differs, and so is any other object whose ToString
            // gives "5".
            return obj != null && this.ToString().Equals(obj.ToString());
        }

        public override int GetHashCode()
        {
            // Hashes the same Id text that Equals compares, so equal objects always get equal
            // hashes.
            return this.ToString().GetHashCode();
        }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public string LogText
        {
            get
            {
                try
                {
                    return ReportFieldToText();
                }
                catch (Exception e)
                {
                    // Errors while building the text are shown to the user, and null is returned
                    // instead of text.
                    MessageBox.Show(e.ToString());
                    return null;
                }
            }
        }

        private string ReportFieldToOneLine(bool withId = true, bool relWithId = true)
        {
            try
            {
                var sb = new StringBuilder();
                // Gives a bracketed one-line form with an optional Id and the Name, but no Text.
                sb.AppendFormat($"Pole Raportu : [ ");
                if (withId) AppendInt(Label, "Id", sb, Id);
                AppendString(Label, "Name", sb, Name);
                sb.AppendFormat($" ]");

                return sb.ToString().Trim();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return null;
            }
        }

        private string ReportFieldToText(bool withId = true, bool relWithId = true)
        {
            try
            {
                var sb = new StringBuilder();
                // Appends Id, Name and Text in order after the prefix; the helpers get Label and
                // the property key for each value, and Trim removes any whitespace at the ends.
                sb.AppendFormat($"Pole Raportu=");
                AppendInt(Label, "Id", sb, Id);
                AppendString(Label, "Name", sb, Name);
                AppendString(Label, "Text", sb, Text);

                return sb.ToString().Trim();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return null;
            }
        }

        public async Task<List<ReportField>> QueryForMaster()
        {
            var lst = new List<ReportField>();
            using (var ctx = new SICtx())
            {
                // Loads every row with no ordering and no paging.
                lst = await QueryAll(ctx).ToListAsync();
            }

            return lst;
        }

        public async Task<List<ReportField>> QueryForMaster(int start, int count)
        {
            var lst = new List<ReportField>();
            using (var ctx = new SICtx())
            {
                // Entity Framework needs an ordering before Skip, so the rows are sorted by Id;
                // for example, start 20 and count 10 return the 21st to 30th rows by Id.
                lst =
                    await (from o in QueryAll(ctx)
                           orderby o.Id
                           select o)
                           .Skip(start)
                           .Take(count)
                           .ToListAsync();
            }

            return lst;
        }

        public async Task<int> QueryForMasterCount(ReportFieldFilter filter)
        {
            using (var ctx = new SICtx())
            {
                // Counts with the same FilterQuery that FilterQueryForMaster uses, so the count
                // and the filtered pages agree.
                int count = await CommonFunctions.QFMCRev4<ReportField, ReportFieldFilter>(filter,
                    FilterQuery, ctx);
                return count;
            }
        }

        public async Task<List<ReportField>> FilterQueryForMaster(ReportFieldFilter filter, int start, int pageSize)
        {
            var lst = new List<ReportField>();
            using (var ctx = new SICtx())
            {
                // Passes the filter, the pass-through FilterList and ordering by Id to the shared
                // helper, which runs them with this context and the given start and page size.
                lst = await CommonFunctions.FQFMRev3<ReportField, ReportFieldFilter>(start, pageSize,
                    filter,
                    FilterQuery,
                    FilterList,
                    OrderByArg(),
                    ctx);
            }

            return lst;
        }

        private IQueryable<ReportField> FilterQuery(ReportFieldFilter filter, DbContext ctx)
        {
            IQueryable<ReportField> query;
            {
                query = QueryAll(ctx);

                // A null, empty or whitespace-only filter value adds no condition; when both are
                // set, a row must match both.
                var f = filter.NameF;
                if (!string.IsNullOrWhiteSpace(f))
                {
                    // Contains becomes a substring match in the SQL query; for example, NameF "ab"
                    // keeps the names "abc" and "cab".
                    query =
                          query.Where(o => o.Name.Contains(f));

                }

                var f2 = filter.TextF;
                if (!string.IsNullOrWhiteSpace(f2))
                {
                    query =
                        query.Where(o => o.Text.Contains(f2));

                }
            }

            return query;
        }

        private static List<ReportField> FilterList(List<ReportField> results)
        {
            // Returns the list unchanged; results need no extra filtering in memory.
            return results;
        }

        private static System.Linq.Expressions.Expression<Func<ReportField, int>> OrderByArg()
        {
            // Sorting key for filtered pages, which keeps paging stable by Id.
            return c => c.Id;
        }

        public IQueryable<ReportField> QueryAll(DbContext ctx)
        {
            // Every query in this class starts from this set, so narrowing it here would change
            // listing, paging and counting together.
            return ctx.Set<ReportField>();
        }
    }
}
