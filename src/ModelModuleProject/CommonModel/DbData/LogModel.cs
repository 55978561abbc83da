/*
 * Asynchronously loads every row in the context's set of T whose LogEntry text contains the given
 * id.
 */
using log4net;
using log4net.Repository.Hierarchy;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection.Emit;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
	public class LogModel<T> where T : class, ILogObj
	{
		public async Task<List<T>> RecordLogs(string id, DbContext ctx)
		{
			List<T> ret = null;
			// This is a substring match, so an id of "12" also returns entries that contain "312".
			var logs = ctx.Set<T>().Where((o) => o.LogEntry.Contains(id));
			ret = await logs.ToListAsync();
			return ret;
		}
	}
}
