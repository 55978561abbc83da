/*
 * Records operations. The LogDb methods build a record of type L stamped with the local time, the
 * operation name, the log text and the current user and group from Permissions.Instance, then hand
 * it to dal with the caller's context. The Log methods write to a Prism logger as Info at High
 * priority.
 */
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Logging;
using System;
using System.Data.Entity;
using System.Threading.Tasks;

namespace VELRATOR.ToolModuleProject
{
    public static class Loging
    {
        public static async Task LogDbAsync<T, L>(IDbService dal, DbContext ctx, T item, string operation)
            where L : class, ILogObj, new()
            where T : ILogText
        {
            // LogEntry takes the item's LogText, so T supplies the text and L supplies the
            // record's shape.
            L log = new L
            {
                LogDate = DateTime.Now,
                LogOperation = operation,
                LogEntry = item.LogText,
                User = Permissions.Instance.UserName,
                Group = Permissions.Instance.UserGroup,
            };
            // Awaiting here ties the returned task to the insert.
            await dal.InsertAsync(log, ctx);
        }

        public static void LogDb<T, L>(IDbService dal, DbContext ctx, T item, string operation)
            where L : class, ILogObj, new()
            where T : ILogText
        {
            L log = new L
            {
                LogDate = DateTime.Now,
                LogOperation = operation,
                LogEntry = item.LogText,
                User = Permissions.Instance.UserName,
                Group = Permissions.Instance.UserGroup,
            };
            dal.Insert(log, ctx);
        }

        public static void Log<T>(ILoggerFacade logger, string logHeader, T item) where T : ILogText
        {
            // A null logger is allowed and means nothing is logged.
            if (logger == null)
                return;
            logger.Log($"{logHeader}: {item.LogText}", Category.Info, Priority.High);
        }


        /// <summary>
        /// Builds the same record as the generic overload, but msg is given directly instead of
        /// being taken from an item.
        /// </summary>
        public static async Task LogDbAsync<L>(IDbService dal, DbContext ctx, string operation, string msg) where L : class, ILogObj, new()
        {
            L log = new L
            {
                LogDate = DateTime.Now,
                LogOperation = operation,
                LogEntry = msg,
                User = Permissions.Instance.UserName,
                Group = Permissions.Instance.UserGroup,
            };
            await dal.InsertAsync(log, ctx);
        }

        public static void Log(ILoggerFacade logger, string msg)
        {
            if (logger == null)
                return;
            logger.Log($"{msg}", Category.Info, Priority.High);
        }
    }
}
