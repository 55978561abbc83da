/*
 * Builds an EXECUTE statement that names a stored procedure with one @-placeholder per parameter
 * name and binds a matching string-typed SqlParameter for each value. It then runs the statement
 * through Entity Framework's Database.SqlQuery. Subclasses call Configure, normally in their
 * constructor, before Execute, which relies on both sql and parameters having been set.
 */
using VELRATOR.IOModuleProject.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace VELRATOR.IOModuleProject.Db
{
    public abstract class AStoredProcedure : IStoredProcedure
    {
        protected String sql;
        protected SqlParameter[] parameters;

        /// <summary>
        /// ConfigureSql must run first: it rejects a null paramNames before ConfigureParams reads
        /// paramNames.Length, which would otherwise throw NullReferenceException instead of
        /// ArgumentException.
        /// </summary>
        protected void Configure(String name, String[] paramNames, Object[] param)
        {
            ConfigureSql(name, paramNames);
            ConfigureParams(paramNames, param);
        }


        private void ConfigureParams(String[] paramNames, Object[] param)
        {
            // A null or empty value array, or a count that differs from the names, is rejected so
            // that each placeholder gets exactly one parameter, in the same position.
            if (param == null || param.Length == 0 || paramNames.Length != param.Length)
                throw new ArgumentException("złe argumenty");
            parameters = new SqlParameter[param.Length];
            for (int i = 0; i < param.Length; i++)
            {
                // Every parameter is declared DbType.String, whatever the runtime type of its
                // value.
                parameters[i] = new SqlParameter()
                {
                    ParameterName = paramNames[i],
                    DbType = DbType.String,
                    Value = param[i]
                };
            }
        }

        private void ConfigureSql(String name, String[] paramNames)
        {
            if (String.IsNullOrWhiteSpace(name) || paramNames == null || paramNames.Length == 0)
                throw new ArgumentException("złe argumenty");

            StringBuilder sb = new StringBuilder();
            sb.Append("EXECUTE " + name);
            int len = paramNames.Length;
            // All names but the last get a trailing comma; for name "P" and names {"a","b"} this
            // yields "EXECUTE P @a, @b".
            for (int i = 0; i < len - 1; i++)
            {
                sb.AppendFormat(" @{0},", paramNames[i]);
            }
            sb.AppendFormat(" @{0}", paramNames[len - 1]);
            sql = sb.ToString();
        }

        public List<T> Execute<T>(DbContext ctx)
        {
            // ToList runs the query immediately, mapping result columns onto T by name.
            List<T> list = ctx.Database.SqlQuery<T>(sql, parameters).ToList();
            return list;
        }

    }
}
