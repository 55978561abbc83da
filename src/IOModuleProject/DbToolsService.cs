/*
 * Helpers around an Entity Framework DbContext for inserting records and dropping a database, plus
 * a check against a local SQL Server Express instance for whether a named database exists.
 */
using VELRATOR.IOModuleProject.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Security.AccessControl;
using System.Windows;

namespace VELRATOR.IOModuleProject
{
    public class DbToolsService : IDbToolsService
    {
        /// <summary>
        /// Inserts the record, saves, deletes it and saves again, so the store is touched but ends
        /// without the record. Errors go to a message box and are not rethrown.
        /// </summary>
        public void CreateDb<T>(T record, DbContext ctx) where T : class
        {
            try
            {
                ctx.Set<T>().Add(record);
                ctx.SaveChanges();
                ctx.Set<T>().Remove(record);
                ctx.SaveChanges();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// All records are added first and then saved in a single SaveChanges call. Exceptions
        /// reach the caller.
        /// </summary>
        public void AddDataToDb<T>(List<T> records, DbContext ctx) where T : class
        {
            foreach (var rec in records)
            {
                ctx.Set<T>().Add(rec);
            }
            ctx.SaveChanges();
        }

        /// <summary>
        /// Connects with Windows authentication. When no row matches, ExecuteScalar returns null
        /// and the int cast throws, so "not found" and every connection or query failure all end as
        /// false.
        /// </summary>
        public bool IsDatabaseCreated(string dbName)
        {
            string query;
            bool result = false;
            try
            {
                using (SqlConnection connection = new SqlConnection("server=(local)\\SQLEXPRESS;Trusted_Connection=yes"))
                {
                    query = "SELECT database_id FROM sys.databases WHERE Name = @name";
                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@name", (object)dbName ?? DBNull.Value);
                        connection.Open();
                        int res = (int)command.ExecuteScalar();
                        connection.Close();
                        result = res > 0;
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        public void DropDatabase(string dbName, DbContext ctx)
        {
            // Switches to master first, because the database being dropped cannot be the current
            // one. The name is bracket-quoted with ] doubled, so a]b becomes [a]]b], and null
            // becomes an empty name. DROP DATABASE cannot run inside a transaction, hence
            // DoNotEnsureTransaction.
            ctx.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, string.Format("use master; drop database [{0}]", (dbName ?? string.Empty).Replace("]", "]]")));
        }
    }
}
