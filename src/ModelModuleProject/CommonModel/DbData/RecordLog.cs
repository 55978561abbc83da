/*
 * Maps rows of the RecordLog table to objects and serves the record log grid. The paged and
 * counted queries run against the shared CtxGlb.Ctx context through FilterQuery, which reads the
 * header boxes of one static filter held for the whole class. ColumnResources loads the grid's
 * header and cell templates from XAML. Because filter is static, every instance and every query
 * reads the same box values. QueryForMaster and QueryForMasterCount therefore agree on which rows
 * pass only if the boxes do not change between the two calls.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.DataAnnotations.Schema;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    [Table("RecordLog")]
    public class RecordLog :  ILogObj, ITestEntity<RecordLog>,IFilter, IDictionaries, IDbQueryForMaster<RecordLog>, IDbQuery<RecordLog>, IDbSearch<RecordLog>, IRefreshModel<RecordLog>, IViewResource
    {
        private int _id;
        private DateTime? _logDate;
        private string _user;
        private string _group;
        private string _logOperation;
        private string _logEntry;


        public RecordLog() { }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public DateTime? LogDate
        {
            get { return _logDate; }
            set { _logDate = value; }
        }

        public string User
        {
            get { return _user; }
            set { _user = value; }
        }

        public string Group
        {
            get { return _group; }
            set { _group = value; }
        }

        public string LogOperation
        {
            get { return _logOperation; }
            set { _logOperation = value; }
        }

        public string LogEntry
        {
            get { return _logEntry; }
            set { _logEntry = value; }
        }

        [NotMapped]
        public RecordLog TestEntity
        {
            get { throw new NotImplementedException(); }
        }

        [NotMapped]
        public RecordLog RandomEntity
        {
            get { throw new NotImplementedException(); }
        }
        [NotMapped]
        public List<RecordLog> Family
        {
            get { throw new NotImplementedException(); }
        }

        public bool Filter(object obj)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Shared by every RecordLog: QueryForMaster, QueryForMasterCount, Page and Refresh all
        /// read or write this one instance.
        /// </summary>
        public static RecordLogFilter filter = new RecordLogFilter();

        /// <summary>
        /// Grows by one entry on each RegisterNewFilter call and is not cleared here; the paging
        /// queries read filter, not these entries.
        /// </summary>
        public static List<RecordLogFilter> filters = new List<RecordLogFilter>();

        [NotMapped]
        public Action Refresh { get { return filter.Refresh; } set { filter.Refresh = value; } }

        public IFilter RegisterNewFilter()
        {
            var newFilter = new RecordLogFilter();
            filters.Add(newFilter);
            return newFilter;
        }

        public Task<string> GetAllAsync() =>
           Task.FromResult<string>(null);

        public Task<string> AddAllAsync() =>
            Task.FromResult<string>(null);

        public override string ToString()
        {
            // Returns null when the row's entry column is null.
            return LogEntry;
        }

        #region New IDbQueryForMaster
        public Task<List<RecordLog>> QueryForMaster()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The record log tab's page: the Clis database's rows that pass the header filters.
        /// </summary>
        public Task<List<RecordLog>> QueryForMaster(int start, int count)
        {
            // AsNoTracking keeps the loaded rows out of the context's change tracker, so edits
            // made to them in the grid are not saved by a later SaveChanges on that context.
            return Page(CtxGlb.Ctx.RecordLog.AsNoTracking(), start, count).ToListAsync();
        }

        public Task<int> QueryForMasterCount()
        {
            // Uses the same filter without paging, so the count is the total number of rows
            // passing the header boxes that the pages are drawn from.
            return FilterQuery(filter, CtxGlb.Ctx.RecordLog.AsNoTracking()).CountAsync();
        }

        /// <summary>
        /// The rows of the logs that pass filter, in Id order, from start on, count at most.
        /// </summary>
        public static IQueryable<RecordLog> Page(IQueryable<RecordLog> logs, int start, int count)
        {
            // Ordering by Id before Skip gives the pages a stable order, and LINQ to Entities
            // requires an ordering before Skip. With start 20 and count 10, the call yields the
            // 21st to 30th passing rows.
            return FilterQuery(filter, logs).OrderBy(r => r.Id).Skip(start).Take(count);
        }

        /// <summary>
        /// The header filters as RecordLogFilter.Filter applies them: a blank box passes every row,
        /// a text box keeps the rows whose field is empty or contains its text, and each date box
        /// that holds a date compares the log date with it.
        /// </summary>
        public static IQueryable<RecordLog> FilterQuery(RecordLogFilter f, IQueryable<RecordLog> logs)
        {
            // Reading the boxes into locals fixes their values when the query is composed, so a
            // later edit in a header box does not change a query already built.
            string user = f.UserF, group = f.GroupF, operation = f.LogOperationF, entry = f.LogEntryF;
            // Each condition is chained with Where, so all applied conditions must hold together.
            // With user "ann", a row whose User is "joann" passes, as does a row whose User is
            // null, while "bob" is dropped.
            if (!string.IsNullOrEmpty(user)) logs = logs.Where(r => r.User == null || r.User.Contains(user));
            if (!string.IsNullOrEmpty(group)) logs = logs.Where(r => r.Group == null || r.Group.Contains(group));
            if (!string.IsNullOrEmpty(operation)) logs = logs.Where(r => r.LogOperation == null || r.LogOperation.Contains(operation));
            if (!string.IsNullOrEmpty(entry)) logs = logs.Where(r => r.LogEntry == null || r.LogEntry.Contains(entry));
            // A box for which Date returns null adds no condition.
            DateTime? equal = Date(f.LogDateFEqual), less = Date(f.LogDateFLess), greater = Date(f.LogDateFGreater);
            // Rows whose LogDate is null fail every date condition that is applied. Equality is
            // exact, so a stored value matches only if its time part equals the parsed one as
            // well.
            if (equal != null) logs = logs.Where(r => r.LogDate == equal);
            if (less != null) logs = logs.Where(r => r.LogDate < less);
            if (greater != null) logs = logs.Where(r => r.LogDate > greater);
            return logs;
        }

        private static DateTime? Date(string text)
        {
            DateTime? parsed = Tool.ParseDateNullable(text);
            // A parsed value equal to DateTime's default value counts as no date, so such a box
            // filters nothing.
            return parsed == new DateTime() ? null : parsed;
        }

        public Task<List<RecordLog>> FilterQueryForMaster(int start, int pageSize)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region New IDbQuery
        public IQueryable<RecordLog> QueryAll(DbContext ctx)
        {
            throw new NotImplementedException();
        }
        #endregion

        public Task<List<RecordLog>> RefreshModel()
        {
            throw new NotImplementedException();
        }

        public async Task<List<RecordLog>> SearchForMaster(int start, int count, string strId, DbContext ctx)
        {
            // Rows come from LogModel.RecordLogs for strId on the ctx passed in, not from the
            // shared context, and the header filter is not applied to them.
            LogModel<RecordLog> logModel = new LogModel<RecordLog>();
            List<RecordLog> results =
                await logModel.RecordLogs(strId, ctx);
            return results;
        }

        public Task<int> SearchForMasterCount()
        {
            throw new NotImplementedException();
        }

        [NotMapped]
        public Dictionary<GraphicStyle, List<ColumnResource>> ColumnResources
        {
            get
            {
                // Each get loads the XAML dictionaries afresh and builds a new list.
                var style1 = ProduceStyle1();
                Dictionary<GraphicStyle, List<ColumnResource>> allStyles =
                    new Dictionary<GraphicStyle, List<ColumnResource>>();
                // Both styles map to the same list instance, so a change made to one style's list
                // also shows in the other.
                allStyles.AddRange(new Dictionary<GraphicStyle, List<ColumnResource>>()
            {
                {GraphicStyle.FirstIteration,style1 },
                {GraphicStyle.SecondIteration,style1 },
            });
                return allStyles;
            }
        }

        private static List<ColumnResource> ProduceStyle1()
        {
            ResourceDictionary resources = new ResourceDictionary();
            // Relative pack URIs resolve inside the VELRATOR assembly; the XAML files must be
            // compiled there as resources.
            resources.Source = new Uri("/VELRATOR;component/ModelModuleProject/ClisModel/ViewResources/RecordLogDataGridDictionary.xaml",
                UriKind.RelativeOrAbsolute);
            ResourceDictionary commonResources = new ResourceDictionary();
            commonResources.Source = new Uri("/VELRATOR;component/GraphicsModuleProject/Wpf/Resources/DataGrid/CommonStyles.xaml",
                UriKind.RelativeOrAbsolute);
            // List order sets the grid's column order, and each entry pairs a ...FFilter header
            // template with the matching ...FCell cell template, both looked up by key in
            // resources.
            List<ColumnResource> columnResources = new List<ColumnResource>()
            {
                new ColumnResource()
                {
                    HeaderTemplate = (DataTemplate)resources["LogDateFFilter"],
                    CellTemplate = (DataTemplate)resources["LogDateFCell"]
                },
                new ColumnResource()
                {
                    HeaderTemplate = (DataTemplate)resources["UserFFilter"],
                    CellTemplate = (DataTemplate)resources["UserFCell"]
                },
                new ColumnResource()
                {
                    HeaderTemplate = (DataTemplate)resources["GroupFFilter"],
                    CellTemplate = (DataTemplate)resources["GroupFCell"]
                },
                new ColumnResource()
                {
                    HeaderTemplate = (DataTemplate)resources["LogOperationFFilter"],
                    CellTemplate = (DataTemplate)resources["LogOperationFCell"]
                },
                new ColumnResource()
                {
                    HeaderTemplate = (DataTemplate)resources["LogEntryFFilter"],
                    CellTemplate = (DataTemplate)resources["LogEntryFCell"]
                },
                new ColumnResource()
                {
                    HeaderTemplate = (DataTemplate)resources["UserFFilter"],
                    CellTemplate = (DataTemplate)resources["UserFCell"]
                },
            };
            return columnResources;
        }

        [NotMapped]
        public List<MenuItem> MasterMenuResources
        {
            get
            {
                // Callers get null here, not an empty list, for the master menu; the detail menu
                // below does the same.
                return null;
            }
        }

        [NotMapped]
        public List<MenuItem> SlaveMenuResources
        {
            get
            {
                // Builds a new empty list on each get, unlike the master and detail menus, which
                // return null.
                List<MenuItem> list = new List<MenuItem>();
                return list;
            }
        }

        [NotMapped]
        public List<MenuItem> DetailMenuResources
        {
            get
            {
                return null;
            }
        }
    }
}
