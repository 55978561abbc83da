/*
 * Database tools contract: CreateDb takes one record and a context, AddDataToDb adds a list,
 * IsDatabaseCreated checks by name, and DropDatabase drops one.
 */
using System.Collections.Generic;
using System.Data.Entity;

namespace VELRATOR.IOModuleProject.Interfaces
{
    public interface IDbToolsService
    {

        void CreateDb<T>(T record, DbContext ctx) where T : class;
        void AddDataToDb<T>(List<T> records, DbContext ctx) where T : class;
        bool IsDatabaseCreated(string dbName);
        void DropDatabase(string dbName, DbContext ctx);

    }
}
