/*
 * Holds a laboratory chip test as an Entity Framework row in ClisCtx, together with the code that
 * imports it, numbers it, queries it, saves it and shows it. Rows from import files go into
 * FromTable, and the results are compared with stored rows by TestId through StoredAsync. The
 * static Commands2 list does the inserts, updates and deletes, and then refreshes the IRefreshUI
 * objects registered under the same enCommand index. The dialogs in Interactions run those
 * commands once the user confirms. Some state is shared by every test: the filter objects, and
 * ChipTypesDb, which stays empty until GetAllAsync has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.GraphicsModuleProject;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.Db;
using VELRATOR.ToolModuleProject;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// Laboratory test (chip run) of a Sample: the third Clis entity after Animal and Sample, built
    /// after Sample's pattern with what its callers use. A test is the master of the Test view, the
    /// slave of the Sample view and the detail of the Cattle view.
    /// </summary>
    public partial class Test : ICloneable, IComparable<Test>, IGeneratedId, IDbId, ILabTypes<Test>, ILogText, IDataErrorInfo,
        IStringTableConverter, IDbQueryForMaster<Test>, IDbQuery<Test>, IInteractions<Test>, IGroupInteractions<List<Test>>,
        IDialogBuilder, ITypeParent<Sample, Test>, ITypeCommands, INextDbId, IRefreshModel<Test>, IDictionaries,
        ITestEntity<Test>, ISlave<Sample>, ISlave<Animal>, IFilter, IViewResource
    {
        #region Statics

        /// <summary>
        /// Also used as the prefix of the file log tag, so an insert is logged as "Test I" and an
        /// update as "Test U".
        /// </summary>
        public static readonly string Name = nameof(Test);
        /// <summary>
        /// One header service per import step; FromTable reads only the column orders of steps 0
        /// and 3, and any other step leaves the test unchanged.
        /// </summary>
        public static IHeaderService import0Headers = new TestImport0Headers();
        public static IHeaderService import1Headers = new TestImport1Headers();
        public static IHeaderService import3Headers = new TestImport3Headers();
        /// <summary>
        /// The single filter that the instance Filter method and the Refresh property delegate to,
        /// shared by all tests.
        /// </summary>
        public static TestFilter filter = new TestFilter();
        /// <summary>
        /// Grows by one with each RegisterNewFilter call, in call order; FilterQueryForMaster reads
        /// index 2, so at least three filters must be registered before paging the Test view.
        /// </summary>
        public static List<TestFilter> filters = new List<TestFilter>();
        /// <summary>
        /// Replaced as a whole by GetAllAsync, never filled item by item; until then
        /// ResetNavigation finds no chip type and TestData fails on index 0.
        /// </summary>
        private static List<ChipType> chipTypesDb = new List<ChipType>();
        [NotMapped] public static List<ChipType> ChipTypesDb => chipTypesDb;

        /// <summary>
        /// Save, Update, Delete in this order (enCommand); the argument of each command is the Test.
        /// Delete does not log: its callers (Sample) log the deleted test themselves.
        /// </summary>
        [NotMapped]
        public static List<CommandInput> Commands2 = new List<CommandInput>
        {
            new CommandInput { Label = CommandsEnum.Save, Command = new AsyncDelegateCommand(InsertAsync2), RefreshObj = new List<IRefreshUI>() },
            new CommandInput { Label = CommandsEnum.Update, Command = new AsyncDelegateCommand(UpdateAsync2), RefreshObj = new List<IRefreshUI>() },
            new CommandInput { Label = CommandsEnum.Delete, Command = new AsyncDelegateCommand(DeleteAsync2), RefreshObj = new List<IRefreshUI>() },
        };

        /// <summary>
        /// Column captions; each one passes through Tool.ParseStr once, when the nested class is
        /// first used.
        /// </summary>
        public static class Headers
        {
            public static readonly string TestDate = Tool.ParseStr("Test Date");
            public static readonly string ChipType = Tool.ParseStr("Chip Type");
            public static readonly string TestValidation = Tool.ParseStr("Test Validation");
            public static readonly string CallRate = Tool.ParseStr("Call Rate");
            public static readonly string SamplePlate = Tool.ParseStr("Sample Plate");
            public static readonly string SampleWell = Tool.ParseStr("Sample Well");
            public static readonly string Sentrix = Tool.ParseStr("Sentrix");
            public static readonly string SentrixPos = Tool.ParseStr("Sentrix Position");
            public static readonly string IsSend = Tool.ParseStr("Is Send");
            public static readonly string Note = Tool.ParseStr("Note");
        }

        #endregion

        #region Data

        /// <summary>
        /// Database key, 0 on an unsaved test; DbId aliases it and CompareTo orders by it.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// "T" + the sample's lab number without its prefix + "|" + the test's number for that sample.
        /// </summary>
        [StringLength(250)]
        [Index("UniqueId", IsUnique = true)]
        [Column(TypeName = "VARCHAR")]
        public string TestId { get; set; }

        public DateTime? Date { get; set; }
        /// <summary>
        /// Null means the chip results are not in yet, which is what IsNewDataStep3Async tests for.
        /// </summary>
        public double? CallRate { get; set; }
        public string WGPlate { get; set; }
        public string PlatePosition { get; set; }
        public string Sentrix { get; set; }
        public string SentrixPosition { get; set; }
        /// <summary>
        /// IsOk and IsSend have three states: null leaves the table cell empty and keeps the field
        /// out of LogText.
        /// </summary>
        public bool? IsOk { get; set; }
        public bool? IsSend { get; set; }
        public string Note { get; set; }

        /// <summary>
        /// The key is nullable, so a test may have no chip type; ResetNavigation fills it from the
        /// chip type's name.
        /// </summary>
        [ForeignKey("ChipType")]
        public int? ChipTypeId { get; set; }
        public virtual ChipType ChipType { get; set; }

        /// <summary>
        /// Required key of the owning sample; ResetNavigation copies Sample.Id into it before a
        /// save.
        /// </summary>
        public int SampleId { get; set; }
        public virtual Sample Sample { get; set; }

        /// <summary>
        /// Lets generic database code reach Id through IDbId without a second mapped column.
        /// </summary>
        [NotMapped] public int DbId { get => Id; set => Id = value; }

        #endregion

        #region Copy, compare, log

        /// <summary>
        /// Shallow copy: ChipType and Sample are shared with the source.
        /// </summary>
        public object Clone()
        {
            // Because the references are shared, changes made through clone.Sample also show on
            // the source, while ResetNavigation on the clone only clears the clone's own
            // references.
            return new Test
            {
                Id = Id, TestId = TestId, Date = Date, CallRate = CallRate, WGPlate = WGPlate, PlatePosition = PlatePosition,
                Sentrix = Sentrix, SentrixPosition = SentrixPosition, IsOk = IsOk, IsSend = IsSend, Note = Note,
                ChipTypeId = ChipTypeId, ChipType = ChipType, SampleId = SampleId, Sample = Sample,
            };
        }

        /// <summary>
        /// Orders by database Id, so the latest stored test of a sample is its Max().
        /// </summary>
        public int CompareTo(Test other) => other == null ? 1 : Id.CompareTo(other.Id);

        /// <summary>
        /// TestId is the string key that IdStringPredicate and StoredAsync match on.
        /// </summary>
        public string ReadIdStr => TestId;

        /// <summary>
        /// Plain string equality, so the match is ordinal and case-sensitive.
        /// </summary>
        public Func<Test, bool> IdStringPredicate(string idStr) => item => item.TestId == idStr;

        /// <summary>
        /// Id and TestId do not take part; two tests with different TestIds but the same lab
        /// number, date, chip, results and note count as equal.
        /// </summary>
        public bool EqualsForDuplicate(Test item) => ToStringForDuplicate() == item.ToStringForDuplicate();

        /// <summary>
        /// The table row without TestId (numbered on import) in one line, whitespace runs collapsed.
        /// </summary>
        public string ToStringForDuplicate() => Regex.Replace(string.Join(" ", ToTable().Skip(1)).Trim(), @"\s+", " ");

        /// <summary>
        /// Appends only the values that are set, each as "Key: value, "; Trim removes just the
        /// trailing space, so SampleId 5 and TestId "T1" alone give "SampleId: 5, TestId: T1,".
        /// </summary>
        [NotMapped]
        public string LogText
        {
            get
            {
                var builder = new StringBuilder();
                builder.AppendFormat("SampleId: {0}, ", SampleId);
                builder.AppendFormat("TestId: {0}, ", TestId);
                if (ChipTypeId.HasValue) builder.AppendFormat("ChipTypeId: {0}, ", ChipTypeId);
                if (Date.HasValue) builder.AppendFormat("Date: {0}, ", Date);
                if (CallRate.HasValue) builder.AppendFormat("CallRate: {0}, ", CallRate);
                if (!string.IsNullOrWhiteSpace(WGPlate)) builder.AppendFormat("Plate: {0}, ", WGPlate);
                if (!string.IsNullOrWhiteSpace(PlatePosition)) builder.AppendFormat("Well: {0}, ", PlatePosition);
                if (!string.IsNullOrWhiteSpace(Sentrix)) builder.AppendFormat("Sentrix: {0}, ", Sentrix);
                if (!string.IsNullOrWhiteSpace(SentrixPosition)) builder.AppendFormat("SentrixPos: {0}, ", SentrixPosition);
                if (IsOk.HasValue) builder.AppendFormat("IsOk: {0}, ", IsOk);
                if (IsSend.HasValue) builder.AppendFormat("IsSend: {0}, ", IsSend);
                // Unlike the text fields above, which are checked with IsNullOrWhiteSpace, an
                // empty Note is still written.
                if (Note != null) builder.AppendFormat("Note: {0}, ", Note);
                return builder.ToString().Trim();
            }
        }

        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// TestId is the only property checked; when it is valid, Error gives an empty string
        /// instead of null.
        /// </summary>
        [NotMapped]
        public string Error => this[nameof(TestId)] ?? "";

        /// <summary>
        /// Any other property name gives null, which binding treats as no error.
        /// </summary>
        [NotMapped]
        public string this[string propertyName] =>
            propertyName == nameof(TestId) && string.IsNullOrWhiteSpace(TestId)
                ? $"{nameof(TestId)} {ValidationErrors.StringNullEmptyWhiteSpace}" : null;

        #endregion

        #region Table rows (import, export)

        /// <summary>
        /// Twelve cells in a fixed order, which IsNewDataAsync compares index by index. Null values
        /// become "", and dates and numbers use the current culture's ToString. The lab number cell
        /// is also empty once ResetNavigation has dropped Sample.
        /// </summary>
        public string[] ToTable()
        {
            return new[]
            {
                TestId ?? "",
                Sample?.LabNr ?? "",
                Date.HasValue ? Date.ToString() : "",
                ChipType?.Name ?? "",
                IsOk.HasValue ? IsOk.ToString() : "",
                CallRate.HasValue ? CallRate.ToString() : "",
                WGPlate ?? "", PlatePosition ?? "", Sentrix ?? "", SentrixPosition ?? "",
                IsSend.HasValue ? IsSend.ToString() : "",
                Note ?? "",
            };
        }

        /// <summary>
        /// Step 0 (TestImport0Headers): animal id, lab number text and number, test date, call rate,
        /// plate, well, sentrix, sentrix position, sent. Step 3 (TestImport3Headers): lab number without
        /// its "SPG" prefix, call rate, sentrix, sentrix position, plate, well. The sample and animal
        /// are new unsaved instances carrying only their ids, linked by the import afterwards.
        /// </summary>
        public void FromTable(string[] row, int step)
        {
            // A step 0 row needs at least ten cells. The lab number joins cells 1 and 2, so "SPG"
            // and "12" give "SPG12". This step never sets the chip type or IsOk.
            if (step == 0)
            {
                Sample = new Sample { LabNr = Tool.ParseStr(row[1]) + Tool.ParseStr(row[2]), Animal = new Animal { IdStr = Tool.ParseStr(row[0]) } };
                Date = Tool.GetDateTime2(Tool.ParseStr(row[3]));
                CallRate = Tool.GetDouble(Tool.ParseStr(row[4]));
                WGPlate = Tool.ParseStr(row[5]);
                PlatePosition = Tool.ParseStr(row[6]);
                Sentrix = Tool.ParseStr(row[7]);
                SentrixPosition = Tool.ParseStr(row[8]);
                IsSend = BooleanValue(Tool.ParseStr(row[9]));
            }
            else if (step == 3)
            {
                // A step 3 row needs at least six cells. "SPG" is put back in front of cell 0, so
                // "12" becomes "SPG12", which TestIdStr then strips again with Substring(3). The
                // date, chip type, IsOk, IsSend and Note stay untouched.
                Sample = new Sample { LabNr = "SPG" + Tool.ParseStr(row[0]) };
                CallRate = Tool.GetDouble(Tool.ParseStr(row[1]));
                Sentrix = Tool.ParseStr(row[2]);
                SentrixPosition = Tool.ParseStr(row[3]);
                WGPlate = Tool.ParseStr(row[4]);
                PlatePosition = Tool.ParseStr(row[5]);
            }
        }

        /// <summary>
        /// The counter is ignored; both overloads parse the row the same way.
        /// </summary>
        public void FromTable(string[] row, int step, int counter) => FromTable(row, step);

        /// <summary>
        /// The import's yes and no words (DictionaryEntity), as Animal and Sample read them; other
        /// text gives null.
        /// </summary>
        private static bool? BooleanValue(string cell) =>
            DictionaryEntity.TrueDictionary.Contains(cell) ? true : DictionaryEntity.FalseDictionary.Contains(cell) ? false : (bool?)null;

        #endregion

        #region Ids

        /// <summary>
        /// Next free number after "T": 1 for an empty table, otherwise the highest number + 1. Every
        /// stored TestId must be "T" followed by an integer, or the parse throws.
        /// </summary>
        public static int? NextDbIdS()
        {
            // The count check must come first, because Max over an empty sequence throws.
            // Substring is run by the database, int.Parse runs in memory, and the stored ids "T1"
            // and "T7" give 8. A value is always returned, which NextIdNr's .Value relies on.
            using (var ctx = new ClisCtx())
            {
                if (ctx.Tests.Count() == 0) return 1;
                var numbers = ctx.Tests.Select(test => test.TestId.Substring(1, test.TestId.Length - 1)).ToList();
                return numbers.Select(nr => int.Parse(nr)).Max() + 1;
            }
        }

        public int? NextDbId() => NextDbIdS();
        public int NextIdNr() => NextDbIdS().Value;
        /// <summary>
        /// Asks the database for the next number, so with T1 to T7 stored this test becomes "T8".
        /// </summary>
        public void IdString() => IdString(NextIdNr());
        public void IdString(int nr) => TestId = "T" + nr;
        public void IdString(string idStr) => TestId = idStr;

        /// <summary>
        /// Numbers a new test of the sample with this lab number after its stored tests, the way the
        /// import does: "SPG12" with two stored tests gives "T12|3".
        /// </summary>
        public void TestIdStr(string labNr)
        {
            // Counts only saved tests, reached through the Sample navigation. Each new test of a
            // sample must be saved before the next one is numbered, or both get the same TestId,
            // which the unique index refuses. labNr needs at least three characters, or Substring
            // throws.
            using (var ctx = new ClisCtx())
            {
                int stored = ctx.Tests.Count(t => t.Sample.LabNr == labNr);
                TestId = $"T{labNr.Substring(3)}|{stored + 1}";
            }
        }

        #endregion

        #region Queries

        /// <summary>
        /// Eager-loads the chip type, the sample with its status, and the animal with its sex.
        /// ToTable, the filters and the views can then read them after the context is disposed.
        /// </summary>
        public IQueryable<Test> QueryAll(DbContext ctx)
        {
            return ctx.Set<Test>().Include(t => t.ChipType).Include(t => t.Sample).Include(t => t.Sample.SampleStatus)
                .Include(t => t.Sample.Animal).Include(t => t.Sample.Animal.Sex);
        }

        /// <summary>
        /// Given as an expression so that EF can turn it into SQL; Entity Framework 6 needs an
        /// OrderBy before Skip.
        /// </summary>
        private static System.Linq.Expressions.Expression<Func<Test, int>> OrderByArg() => t => t.Id;

        public async Task<List<Test>> QueryForMaster()
        {
            using (var ctx = new ClisCtx())
                return await QueryAll(ctx).OrderBy(OrderByArg()).ToListAsync();
        }

        /// <summary>
        /// Rows are counted from zero in Id order, so start 200 with count 100 gives the 201st to
        /// the 300th test.
        /// </summary>
        public async Task<List<Test>> QueryForMaster(int start, int count)
        {
            using (var ctx = new ClisCtx())
                return await QueryAll(ctx).OrderBy(OrderByArg()).Skip(start).Take(count).ToListAsync();
        }

        /// <summary>
        /// Hands QueryAll to the shared counting helper, so the count comes from the same source as
        /// the pages.
        /// </summary>
        public Task<int> QueryForMasterCount() => CommonFunctions.QFMCRev3<Test>(QueryAll);

        /// <summary>
        /// One page, then the filter of the Test view (the third TestFilter registered, after the
        /// Cattle and Sample views) in memory.
        /// </summary>
        public Task<List<Test>> FilterQueryForMaster(int start, int pageSize) =>
            CommonFunctions.FQFMRev2<Test>(start, pageSize, QueryAll, list => list.Where(filters[2].Filter).ToList(), OrderByArg());

        /// <summary>
        /// Ascending Id with Take(100) gives the 100 oldest stored tests, not the newest.
        /// </summary>
        public async Task<List<Test>> RefreshModel()
        {
            using (var ctx = new ClisCtx())
                return await QueryAll(ctx).OrderBy(OrderByArg()).Take(100).ToListAsync();
        }

        /// <summary>
        /// The stored test with this TestId, or null; more than one is an error, as for Sample.
        /// </summary>
        private async Task<Test> StoredAsync()
        {
            // Matches on TestId rather than Id, so an unsaved imported test still finds its stored
            // row. The full includes let ToTable on the stored row show the lab number and chip
            // name.
            using (var ctx = new ClisCtx())
            {
                var items = await QueryAll(ctx).Where(t => t.TestId == TestId).ToListAsync();
                if (items.Count > 1) throw new Exception("More then one Test with id" + TestId + "in database!");
                return items.FirstOrDefault();
            }
        }

        /// <summary>
        /// True when no row carries this TestId.
        /// </summary>
        public async Task<bool> IsNewAsync() => await StoredAsync() == null;

        /// <summary>
        /// True only when a stored row has the same TestId and every other table cell is equal too.
        /// </summary>
        public async Task<bool> IsDuplicateAsync()
        {
            var stored = await StoredAsync();
            return stored != null && stored.EqualsForDuplicate(this);
        }

        /// <summary>
        /// The file only adds to the stored test: every cell the stored row fills holds the same text
        /// in the file row.
        /// </summary>
        public async Task<bool> IsNewDataAsync()
        {
            // Gives false for a test that is not stored. A stored row with an empty date and the
            // file's date filled gives true. A stored date that differs from the file's gives
            // false. A row equal in every cell also gives true.
            var stored = await StoredAsync();
            if (stored == null) return false;
            string[] db = stored.ToTable(), file = ToTable();
            return db.Select((cell, i) => cell == "" || cell == file[i]).All(same => same);
        }

        /// <summary>
        /// Step 3 brings the chip results: new data when the stored test has no call rate yet.
        /// </summary>
        public async Task<bool> IsNewDataStep3Async()
        {
            // Only the call rate decides; a stored test that already has one gives false, even
            // when its plate or Sentrix differs.
            var stored = await StoredAsync();
            return stored != null && stored.CallRate == null && CallRate != null;
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Loads every sample on each read, without includes.
        /// </summary>
        [NotMapped] public List<Sample> PotentialParents { get { using (var ctx = new ClisCtx()) return ctx.Samples.ToList(); } }
        [NotMapped] public Sample Parent { get => Sample; set => Sample = value; }
        /// <summary>
        /// Setting null throws, because .Value is read on an empty int?.
        /// </summary>
        [NotMapped] public int? ParentDbId { get => SampleId; set => SampleId = value.Value; }
        public string ParentLabel => "Sample parent: ";

        /// <summary>
        /// One-element lists; the Animal list holds a single null when no Sample is loaded.
        /// </summary>
        [NotMapped] List<Sample> ISlave<Sample>.Slave => new List<Sample> { Sample };
        [NotMapped] List<Animal> ISlave<Animal>.Slave => new List<Animal> { Sample?.Animal };

        /// <summary>
        /// Keeps only the keys: the chip type by name from ChipTypesDb, the sample by its Id.
        /// </summary>
        public void ResetNavigation()
        {
            // Run before a save, so the row is written with keys only. The chip type is looked up
            // by name, because an imported or clone's ChipType need not be the stored instance,
            // and a name missing from ChipTypesDb gives a null ChipTypeId. A Sample built by
            // FromTable has Id 0 until the import links the stored one.
            if (ChipType != null)
            {
                ChipTypeId = ChipTypesDb.FirstOrDefault(c => c.Name == ChipType.Name)?.Id;
                ChipType = null;
            }
            if (Sample != null)
            {
                SampleId = Sample.Id;
                Sample = null;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// The steps run in order: drop the navigation objects, insert, write the "I" record to the
        /// database log, write the file log, then refresh the subscribers after the context is
        /// closed. A failed cast or a database error ends up in the message box.
        /// </summary>
        private static async Task InsertAsync2(object param)
        {
            try
            {
                var test = (Test)param;
                IDbService dal = new DbService();
                using (var ctx = new ClisCtx())
                {
                    test.ResetNavigation();
                    await dal.InsertAsync(test, ctx);
                    await Loging.LogDbAsync<Test, RecordLog>(dal, ctx, test, "I");
                    Loging.Log(Animal.Logger, $"{Name} I", test);
                }
                await RefreshTestUI((int)enCommand.InsertCommand);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Same steps as the insert, with the "U" log tag and the update subscribers.
        /// </summary>
        private static async Task UpdateAsync2(object param)
        {
            try
            {
                var test = (Test)param;
                IDbService dal = new DbService();
                using (var ctx = new ClisCtx())
                {
                    test.ResetNavigation();
                    await dal.UpdateAsync(test, ctx);
                    await Loging.LogDbAsync<Test, RecordLog>(dal, ctx, test, "U");
                    Loging.Log(Animal.Logger, $"{Name} U", test);
                }
                await RefreshTestUI((int)enCommand.UpdateCommand);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Reloads the row by Id in its own context and deletes that tracked copy. An Id that is
        /// not found deletes nothing, but the subscribers are still refreshed, and nothing is
        /// logged.
        /// </summary>
        private static async Task DeleteAsync2(object param)
        {
            try
            {
                int id = ((Test)param).Id;
                IDbService dal = new DbService();
                using (var ctx = new ClisCtx())
                {
                    var stored = ctx.Tests.FirstOrDefault(t => t.Id == id);
                    if (stored != null) await dal.DeleteAsync(stored, ctx);
                }
                await RefreshTestUI((int)enCommand.DeleteCommand);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// cmdIndex is an enCommand value, so it only works while the enum order matches Commands2;
        /// the subscribers are awaited one after another.
        /// </summary>
        private static async Task RefreshTestUI(int cmdIndex)
        {
            foreach (var refreshObj in Commands2[cmdIndex].RefreshObj)
                await refreshObj.RefreshUI();
        }

        /// <summary>
        /// The same three commands bound to this test (the argument is ignored).
        /// </summary>
        [NotMapped]
        public List<CommandInput> Commands => Commands2
            .Select(c => new CommandInput { Label = c.Label, Command = new DelegateCommand(() => c.Command.Execute(this)) })
            .ToList();

        #endregion

        #region Dialogs and interactions

        /// <summary>
        /// Builds new fields and bindings on each read. The bindings write back on every keystroke,
        /// so the dialog edits this object directly.
        /// </summary>
        [NotMapped]
        public List<DialogInfo> DialogInfo => new List<DialogInfo>
        {
            Field("Test Id", ControlType.TextBox, nameof(TestId)),
            Field("Chip Type", ControlType.ComboBox, nameof(ChipType), ChipTypesDb),
            Field("Test Date", ControlType.DatePicker, nameof(Date)),
            Field("Call Rate", ControlType.TextBox, nameof(CallRate)),
            Field("Plate", ControlType.TextBox, nameof(WGPlate)),
            Field("Well", ControlType.TextBox, nameof(PlatePosition)),
            Field("Sentrix", ControlType.TextBox, nameof(Sentrix)),
            Field("Sentrix Position", ControlType.TextBox, nameof(SentrixPosition)),
            Field("Test Validation", ControlType.CheckBox, nameof(IsOk)),
            Field("Is Send", ControlType.CheckBox, nameof(IsSend)),
            Field("Note", ControlType.TextBox, nameof(Note)),
        };

        /// <summary>
        /// With items given, the empty path binds to the list itself, which then serves as the
        /// combo box's item source.
        /// </summary>
        private DialogInfo Field(string label, ControlType type, string path, object items = null) => new DialogInfo
        {
            Label = label,
            ControlType = type,
            Binding = new Binding(path) { Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged },
            SourceBinding = items == null ? null : new Binding("") { Source = items, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged },
        };

        /// <summary>
        /// 0: the test input dialog, 2: the delete confirmation; any other value gives null.
        /// </summary>
        public static TriggerAction<FrameworkElement> TriggerActionsFactory(int type)
        {
            switch (type)
            {
                case 0: return new TestInputDialogAction();
                case 2: return new ConfirmationDialogAction();
                default: return null;
            }
        }

        /// <summary>
        /// Built anew on each read. New, Edit and Delete raise their dialog and run the matching
        /// Commands2 entry on the confirmed test.
        /// </summary>
        [NotMapped]
        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Test>>> Interactions
        {
            get
            {
                // New shows a fresh Test and ignores the clicked one. Edit and Delete show the
                // given test itself, so dialog edits change it before confirmation.
                var newInfo = Interaction(InteractionType.New, 0, enCommand.InsertCommand, obj => new Test());
                var editInfo = Interaction(InteractionType.Edit, 0, enCommand.UpdateCommand, obj => obj);
                var deleteInfo = Interaction(InteractionType.Delete, 2, enCommand.DeleteCommand, obj => obj);
                // Only the master view offers New; the slave and detail views get Edit and Delete.
                return new Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<Test>>>
                {
                    { InteractionMode.Master, new Dictionary<InteractionType, InteractionInfo<Test>> { { InteractionType.New, newInfo }, { InteractionType.Edit, editInfo }, { InteractionType.Delete, deleteInfo } } },
                    { InteractionMode.Slave, new Dictionary<InteractionType, InteractionInfo<Test>> { { InteractionType.Edit, editInfo }, { InteractionType.Delete, deleteInfo } } },
                    { InteractionMode.Detail, new Dictionary<InteractionType, InteractionInfo<Test>> { { InteractionType.Edit, editInfo }, { InteractionType.Delete, deleteInfo } } },
                };
            }
        }

        /// <summary>
        /// Each interaction has its own request, raised for its trigger action. The command runs
        /// only when the dialog reports Confirmed, and it gets the dialog's content, not the
        /// original argument.
        /// </summary>
        private static InteractionInfo<Test> Interaction(InteractionType type, int dialog, enCommand command, Func<Test, Test> content)
        {
            var request = new InteractionRequest<IConfirmation>();
            return new InteractionInfo<Test>
            {
                Command = new DelegateCommand<Test>(obj => request.Raise(
                    new Confirmation { Title = type.ToString(), Content = content(obj) },
                    c => { if (c.Confirmed) Commands2[(int)command].Command.Execute(c.Content); })),
                Interaction = request,
                TriggerAction = TriggerActionsFactory(dialog),
            };
        }

        /// <summary>
        /// Built on first read and then kept for this instance, unlike Interactions, which is
        /// rebuilt on every read.
        /// </summary>
        private Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Test>>>> groupInteractions;

        [NotMapped]
        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<Test>>>> GroupInteractions =>
            groupInteractions ?? (groupInteractions = new InteractionFactory().CreateDialogDictionary<Test>(InteractionFactory.InteractionSuite.Test));

        #endregion

        #region Filter

        /// <summary>
        /// Uses the shared static filter, not any entry in filters.
        /// </summary>
        public bool Filter(object obj) => filter.Filter(obj);

        [NotMapped]
        public Action Refresh { get => filter.Refresh; set => filter.Refresh = value; }

        /// <summary>
        /// The index of a filter is its registration order, so the Test view must be the third
        /// caller.
        /// </summary>
        public IFilter RegisterNewFilter()
        {
            var newFilter = new TestFilter();
            filters.Add(newFilter);
            return newFilter;
        }

        #endregion

        #region View resources

        /// <summary>
        /// One header and cell template per TestFilter column, for both styles.
        /// </summary>
        [NotMapped]
        public Dictionary<GraphicStyle, List<ColumnResource>> ColumnResources
        {
            // Loads the XAML dictionary on each read. Each column needs both a "<name>Filter" key
            // and a "<name>Cell" key. Both styles get the same list object.
            get
            {
                var resources = new ResourceDictionary { Source = new Uri(@"/VELRATOR;component/ModelModuleProject/ClisModel/ViewResources/TestDataGridDictionary.xaml", UriKind.RelativeOrAbsolute) };
                var columns = new[] { "TestId", "SampleId", "AnimalId", "TestDate", "ChipType", "Validation", "CallRate", "Plate", "Well", "Sentrix", "SentrixPosition", "Send", "Note" }
                    .Select(c => new ColumnResource { HeaderTemplate = (DataTemplate)resources[c + "Filter"], CellTemplate = (DataTemplate)resources[c + "Cell"] })
                    .ToList();
                return new Dictionary<GraphicStyle, List<ColumnResource>> { { GraphicStyle.FirstIteration, columns }, { GraphicStyle.SecondIteration, columns } };
            }
        }

        /// <summary>
        /// Keys into the Test menu dictionary; master menus also offer New, while slave and detail
        /// offer only Edit and group Delete.
        /// </summary>
        [NotMapped] public List<MenuItem> MasterMenuResources => Menu("Master_New", "Master_Edit", "Master_DeleteGroup");
        [NotMapped] public List<MenuItem> SlaveMenuResources => Menu("Slave_Edit", "Slave_DeleteGroup");
        [NotMapped] public List<MenuItem> DetailMenuResources => Menu("Detail_Edit", "Detail_DeleteGroup");

        /// <summary>
        /// A new dictionary is loaded on each call, so each returned list holds its own MenuItem
        /// objects.
        /// </summary>
        private static List<MenuItem> Menu(params string[] keys)
        {
            var resources = new ResourceDictionary { Source = new Uri(@"/VELRATOR;component/ModelModuleProject/ClisModel/ViewResources/Menu/Test.xaml", UriKind.RelativeOrAbsolute) };
            return keys.Select(k => (MenuItem)resources[k]).ToList();
        }

        #endregion

        #region Dictionaries

        /// <summary>
        /// Seeds the chip types into an empty table.
        /// </summary>
        public async Task<string> AddAllAsync()
        {
            // Gives an empty message; ChipTypesDb only sees the seeded types after GetAllAsync has
            // run.
            using (var ctx = new ClisCtx())
                await ChipType.InsertAll(ctx);
            return "";
        }

        /// <summary>
        /// Replaces ChipTypesDb with the stored chip types.
        /// </summary>
        public async Task<string> GetAllAsync()
        {
            // The static list is replaced, so lists handed out earlier, such as dialog combo box
            // sources, keep the old items.
            using (var ctx = new ClisCtx())
                chipTypesDb = await ModelTool.LoadItemsAsync<ChipType>(new DbService(), ctx);
            return "Types retrieved";
        }

        #endregion

        #region Test entities

        /// <summary>
        /// Needs GetAllAsync to have loaded at least one chip type.
        /// </summary>
        public static Test TestData()
        {
            // The test has no Sample and SampleId 0, and its Id of 0 marks it as unsaved.
            return new Test
            {
                Id = 0, TestId = "T1", Date = new DateTime(2015, 4, 5), CallRate = 0.98, WGPlate = "WG0001", PlatePosition = "A01",
                Sentrix = "200001", SentrixPosition = "R01C01", IsOk = true, IsSend = false, ChipType = ChipTypesDb[0],
            };
        }

        /// <summary>
        /// The test linked both ways to the sample of the test family (Sample.TestEntity).
        /// </summary>
        [NotMapped]
        public Test TestEntity
        {
            get
            {
                // A new sample family is built on each read, so two reads give different objects.
                var sample = new Sample().TestEntity;
                return sample.Tests[0];
            }
        }

        /// <summary>
        /// Returns the same family-built test as TestEntity; nothing here is random.
        /// </summary>
        [NotMapped] public Test RandomEntity => TestEntity;
        [NotMapped] public List<Test> Family => new List<Test> { TestEntity };

        #endregion
    }

    /// <summary>
    /// Index of each entry in the Commands2 lists of Sample and Test.
    /// </summary>
    public enum enCommand
    {
        /// <summary>
        /// The values 0, 1 and 2 are used directly as indexes into Commands2 and into the refresh
        /// lists.
        /// </summary>
        InsertCommand,
        UpdateCommand,
        DeleteCommand,
    }
}
