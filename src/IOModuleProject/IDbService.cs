/*
 * Entity Framework data-access contract. Most members take the DbContext as a parameter, but
 * TableScheme and BulkInsert take none. The service itself exposes a settable ConnectionStringName
 * and a read-only ConnectionString. Most synchronous members have Async counterparts that return
 * Tasks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Threading.Tasks;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.IOModuleProject
{
    public interface IDbService
    {
        string ConnectionStringName { get; set; }
        string ConnectionString { get; }

        void ConfigureDb(string connectionStringName);

        /// <summary>
        /// T must be a class with a parameterless constructor implementing ITestEntity&lt;T&gt;.
        /// </summary>
        void CreateDb<T>(DbContext ctx) where T : class, ITestEntity<T>, new();
        DataTable TableScheme(string name);
        /// <summary>
        /// T must implement IDataRowConverter and have a parameterless constructor; tableName names
        /// the DataTable.
        /// </summary>
        DataTable CollectionToDataTable<T>(IEnumerable<T> collection, string tableName) where T : class, IDataRowConverter, new();
        void BulkInsert(DataTable dataTable, string tableName);

        IEnumerable<T> GetItems<T>(DbContext ctx) where T : class;
        Task<IEnumerable<T>> GetItemsAsync<T>(DbContext ctx) where T : class;
        Task<IEnumerable<T>> GetItemsIncludeAllAsync<T>(DbContext ctx) where T : class, IDbQuery<T>, new();
        Task<IEnumerable<T>> CustomQueryOnEntityAsync<T>(DbContext ctx, string query) where T : class;
        /// <summary>
        /// T has no class constraint here, so scalar result types such as int are allowed.
        /// </summary>
        Task<IEnumerable<T>> CustomQueryOnNonEntityAsync<T>(DbContext ctx, string query);
        /// <summary>
        /// T appears in no parameter, so callers must name it explicitly, as in
        /// NonQuery&lt;Foo&gt;(ctx, sql).
        /// </summary>
        void NonQuery<T>(DbContext ctx, string sql);

        T GetItemById<T>(string id, DbContext ctx) where T : class, IStringID<T>, new();
        Task<T> GetItemByIdAsync<T>(string id, DbContext ctx) where T : class, IStringID<T>, new();

        void Insert<T>(T item, DbContext ctx) where T : class;
        /// <summary>
        /// A List&lt;Foo&gt; argument binds to the single-item overload above with T as
        /// List&lt;Foo&gt;, since that match is exact. Type the argument as IEnumerable&lt;Foo&gt;,
        /// or write Insert&lt;Foo&gt;, to reach this overload; InsertAsync behaves the same way.
        /// </summary>
        void Insert<T>(IEnumerable<T> items, DbContext ctx) where T : class;

        Task InsertAsync<T>(T item, DbContext ctx) where T : class;
        Task InsertAsync<T>(IEnumerable<T> items, DbContext ctx) where T : class;

        void InsertIfNull<T>(DbContext arg, Action<DbContext> action) where T : class;
        Task InsertAsyncIfNull<T>(DbContext arg, Action<DbContext> action) where T : class;
        void Update<T>(T item, DbContext ctx) where T : class;
        Task UpdateAsync<T>(T item, DbContext ctx) where T : class;

        void Delete<T>(T item, DbContext ctx) where T : class;
        Task DeleteAsync<T>(T item, DbContext ctx) where T : class;
        void DeleteTableData<T>(DbContext ctx) where T : class;
        Task DeleteTableDataAsync<T>(DbContext ctx) where T : class;

        /// <summary>
        /// T must implement IDuplicate; the caller supplies the IIportDataCategory&lt;T&gt;
        /// alongside the items and context.
        /// </summary>
        void CategorizeImportData<T>(IEnumerable<T> items, IIportDataCategory<T> categorized, DbContext ctx) where T : class, IDuplicate;
    }
}
