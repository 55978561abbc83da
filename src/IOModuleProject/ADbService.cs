/*
 * Provides a base class of generic data-access helpers that work through an Entity Framework
 * DbContext and through SqlClient. ConfigureDb sets the connection string name. The
 * ConnectionString property then reads that entry from application configuration once and caches
 * it for the SqlClient paths. TableScheme, CollectionToDataTable and BulkInsert form a chain: a
 * table's column layout is fetched, filled with rows converted from objects, and copied to the
 * server in bulk. The query and command methods take the caller's DbContext and work on its
 * DbSet<T>. Most write methods call SaveChanges straight after the change.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace VELRATOR.IOModuleProject
{
    public abstract class ADbService:IDbService
    {
        #region ConnectionString
        /// <summary>
        /// Cached value, null until ConnectionString is first read.
        /// </summary>
        private string connectionString;
        private string connectionStringName;

        /// <summary>
        /// The first read looks up ConnectionStringName in ConfigurationManager.ConnectionStrings
        /// and stores the result. Later reads return the stored value, so changing
        /// ConnectionStringName after that first read does not change the string used.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                if (connectionString == null )
                    connectionString= ConfigurationManager.ConnectionStrings[ConnectionStringName].ConnectionString;
                return connectionString;
            }
        }
        public string ConnectionStringName { get=>connectionStringName; set=>connectionStringName=value; }
        /// <summary>
        /// Guard called before each SqlConnection is opened in TableScheme and BulkInsert.
        /// </summary>
        private void ConnectionStringException()
        {
            if (ConnectionString == null) throw new Exception("ConnectionString empty");
        }
        #endregion
        //IDbService用初始化
        public void ConfigureDb(string connectionStringName)
        {
            ConnectionStringName = connectionStringName;
            // Reading the property forces the configuration lookup now, so an unknown name fails
            // during configuration rather than at the first query.
            var tes = ConnectionString;
        }

        #region Tool
        /// <summary>
        /// Code-First CreateTableData
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ctx"></param>
        public void CreateDb<T>(DbContext ctx) where T :class, ITestEntity<T>,new()
        {
            try
            {
                // The new T only supplies its TestEntity, which is added and saved so that Entity
                // Framework builds the database for that model.
                T item = new T();
                ctx.Set<T>().Add(item.TestEntity);
                ctx.SaveChanges();
                // The context is disposed here, so the caller cannot use it again after this call.
                // Any error is shown in a message box and is not thrown.
                ctx.Dispose();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        } 
        public DataTable TableScheme(string name)
        {
            // "top 1" returns at most one row, so the filled DataTable carries the table's columns
            // with little data. The name is put into the SQL text as given.
            string sqlCommand = "select top 1 *from " + name;
            ConnectionStringException();
            DataTable dt = new DataTable();
            using (SqlConnection conn=new SqlConnection(this.ConnectionString))
            {
                conn.Open();
                using (SqlCommand cmd=new SqlCommand(sqlCommand, conn))
                {
                    // The adapter builds the DataTable's columns from the result set before adding
                    // any row.
                    SqlDataAdapter ada=new SqlDataAdapter() { SelectCommand=cmd};
                    ada.Fill(dt);
                    return dt;
                }
            }
        }
        public DataTable CollectionToDataTable<T>(IEnumerable<T> collection,string tableName) where T:class, IDataRowConverter, new()
        {
            // The table returned by TableScheme may already hold one row from the database; it is
            // cleared, so only the collection's rows are in the result.
            DataTable dt = TableScheme(tableName);
            dt.Clear();
            foreach (T item in collection)
            {
                DataRow dr = dt.NewRow();
                // ConvertToDataRow fills the row passed by ref; that row's columns are the
                // database table's columns from TableScheme.
                item.ConvertToDataRow(ref dr);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        public void BulkInsert(DataTable dataTable,string tableName)
        {
            ConnectionStringException();
            using (SqlConnection conn=new SqlConnection(this.ConnectionString))
            {
                conn.Open();
                using (SqlBulkCopy sql=new SqlBulkCopy(conn))
                {
                    sql.DestinationTableName = tableName;
                    // The whole DataTable is sent in one bulk copy over the connection opened
                    // above. The connection and the bulk copy are both closed when the using
                    // blocks end.
                    sql.WriteToServer(dataTable);
                }
            }
            //---------star=====bulkinsert 通過dataTable批量導入data 至sql server

            //Row/Columns same as db table name =>ELSE=> ColumnMappings[].Add(string,string);
            //table Dimension Matched between Rows & sql columns
        }
        #endregion
        #region Query
        /// <summary>
        /// The query is deferred. It runs only when the result is enumerated, so the context must
        /// still be alive at that point.
        /// </summary>
        public IEnumerable<T> GetItems<T>(DbContext ctx) where T:class
        {
            // Linq-Entity 執行查詢：1. IEnumerable<T> LINQ AsEnumerable 列舉方法
            return ctx.Set<T>().AsEnumerable();
        }
        /// <summary>
        /// 要求T一定是可選new的
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public T GetItemById<T>(string id, DbContext ctx) where T: class,IStringID<T>,new()
        {
            // The new T exists only to supply StringIdPredicate(id) as the filter. FirstOrDefault
            // returns null when no row matches.
            IStringID<T> obj = new T();
            return ctx.Set<T>().FirstOrDefault(obj.StringIdPredicate(id));
        }
        public async Task<IEnumerable<T>> GetItemsAsync<T>(DbContext ctx) where T:class
        {
            var lists = await ctx.Set<T>().ToListAsync();
            return lists;
        }
        public async Task<IEnumerable<T>> GetItemsIncludeAllAsync<T>(DbContext ctx) where T:class,IDbQuery<T> ,new()
        {
            T obj = new T();
            // QueryAll on a throwaway instance builds the query, which can add related data, and
            // ToListAsync runs it.
            var lists= await obj.QueryAll(ctx).ToListAsync();
            return lists;
        }
        public async Task<IEnumerable<T>> CustomQueryOnEntityAsync<T>(DbContext ctx, string query) where T:class
        {
            // DbSet.SqlQuery returns entities that the context tracks. Database.SqlQuery<T> below
            // returns untracked values of any type, so it can map to classes outside the model.
            var item = await ctx.Set<T>().SqlQuery(query).ToListAsync();
            return item;
        }
        public async Task<IEnumerable<T>> CustomQueryOnNonEntityAsync<T>(DbContext ctx, string query)
        {
            var item = await ctx.Database.SqlQuery<T>(query).ToListAsync();
            return item;
        }
        #endregion
        #region Command
        public void NonQuery<T>(DbContext ctx, string sql)
        {
            // The SQL runs straight on the database, outside the change tracker, so entities the
            // context has already loaded do not show its effect.
            ctx.Database.ExecuteSqlCommand(sql);
        }
        public async Task<T> GetItemByIdAsync<T>(string id, DbContext ctx) where T:class,IStringID<T>,new()
        {
            IStringID<T> obj = new T();
            // This async version filters with StringIdExpression, where the sync version uses
            // StringIdPredicate.
            var item = await ctx.Set<T>().FirstOrDefaultAsync(obj.StringIdExpression(id));
            return item;
        }

        public void Insert<T>(T item, DbContext ctx) where T:class
        {
            ctx.Set<T>().Add(item);
            ctx.SaveChanges();
        }
        public void Insert<T>(IEnumerable<T> items,DbContext ctx) where T:class
        {
            ctx.Set<T>().AddRange(items);
            ctx.SaveChanges();
        }
        public async Task InsertAsync<T>(T item, DbContext ctx) where T:class
        {
            ctx.Set<T>().Add(item);
            await ctx.SaveChangesAsync();
        }
        public async Task InsertAsync<T>(IEnumerable<T> items, DbContext ctx) where T:class
        {
            ctx.Set<T>().AddRange(items);
            await ctx.SaveChangesAsync();
        }
        public void InsertIfNull<T>(DbContext arg, Action<DbContext> action) where T:class
        {
            DbSet<T> rows = arg.Set<T>();
            // Counts the table's rows. The seeding action runs and is saved only when the count is
            // zero, so repeat calls on a filled table do nothing.
            var total =rows.Select(b => b).Count();
            if (total == 0)
            {
                action(arg);
                arg.SaveChanges();
            }
        }
        public async Task InsertAsyncIfNull<T>(DbContext arg, Action<DbContext> action) where T:class
        {
            DbSet<T> rows = arg.Set<T>();
            var total = await rows.Select(b => b).CountAsync();
            if (total == 0)
            {
                action(arg);
                await arg.SaveChangesAsync();
            }
        }

        public void Update<T>(T item, DbContext ctx) where T:class
        {
            // Setting Modified attaches a detached item, and SaveChanges then writes all of its
            // properties, not just the changed ones.
            ctx.Entry(item).State = EntityState.Modified;
            ctx.SaveChanges();
        }

        public async Task UpdateAsync<T>(T item, DbContext ctx) where T:class
        {
            ctx.Entry(item).State = EntityState.Modified;
            await ctx.SaveChangesAsync();
        }

        public void Delete<T>(T item, DbContext ctx) where T:class
        {
            // SaveChanges issues a delete for the item's key.
            ctx.Entry(item).State = EntityState.Deleted;
            ctx.SaveChanges();
        }
        public async Task DeleteAsync<T>(T item, DbContext ctx) where T:class
        {
            try
            {
                ctx.Entry(item).State = EntityState.Deleted;
                await ctx.SaveChangesAsync();
            }
            catch (Exception)
            {
                // Any failure, including a foreign key violation, goes back to the caller.
                throw;
            }

        }
        #endregion

        public void CategorizeImportData<T>(IEnumerable<T>items,IIportDataCategory<T> categorized,DbContext ctx) where T:class, IDuplicate
        {
            foreach (var item in items)
            { 
                // Each item decides for itself whether it is a duplicate. Items that are not
                // duplicates are not added to categorized.
                if (item.IsDuplicate()) //若是用傳統方式要取得所有DB裡東西再過濾CatID 
                categorized.Duplicates.Add(item); //過濾完加入畢竟不會增加資料庫
            }
        }
        public void DeleteTableData<T>(DbContext ctx) where T:class
        {
            // Tool.GetTableName gives the table mapped to T. The delete runs on the server, so
            // entities already loaded in ctx stay in memory.
            var tableName = Tool.GetTableName<T>(ctx);
            ctx.Database.ExecuteSqlCommand(string.Format("delete from {0}",tableName));
        }
        public async Task DeleteTableDataAsync<T>(DbContext ctx) where T:class
        {
            var tableName = Tool.GetTableName<T>(ctx);
            await ctx.Database.ExecuteSqlCommandAsync(string.Format("delete from {0}", tableName));
        }


    }
}
