/*
 * Prints the log records returned for five fixed lookup keys, one block per key, separated by a
 * blank line. Each query is awaited before the next starts because all five share the caller's
 * DbContext, and Entity Framework does not allow concurrent operations on one context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading.Tasks;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class LogModelTerser
    {
        public async Task PrintLogData(System.Data.Entity.DbContext ctx)
        {
            LogModel<RecordLog> lm = new LogModel<RecordLog>();
            
            // The caller owns ctx and its lifetime; this method never disposes it.
            List<RecordLog> filteredLogsByFileName = await lm.RecordLogs("PL005318059375", ctx);
            Tool<RecordLog>.Print(filteredLogsByFileName); Console.WriteLine();

            List<RecordLog> filteredLogsByGroup = await lm.RecordLogs("SPG2023", ctx);
            Tool<RecordLog>.Print(filteredLogsByGroup); Console.WriteLine();

            List<RecordLog> filteredLogsByFolderFileGroup = await lm.RecordLogs("SPG2046", ctx);
            Tool<RecordLog>.Print(filteredLogsByFolderFileGroup); Console.WriteLine();

            List<RecordLog> filteredLogsByPathFormat1 = await lm.RecordLogs("T2023", ctx);
            Tool<RecordLog>.Print(filteredLogsByPathFormat1); Console.WriteLine();

            List<RecordLog> filteredLogsByPathFormat2 = await lm.RecordLogs("T2046", ctx);
            Tool<RecordLog>.Print(filteredLogsByPathFormat2); Console.WriteLine();
        }
    }
    
}
