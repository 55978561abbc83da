/*
 * Helpers for Entity Framework queries that are built by delegates the caller supplies: two count
 * a query's rows and two fetch one page of rows. Each takes a DbContext and a delegate that builds
 * the IQueryable, in some cases from a filter object, so one query builder can serve both counting
 * and paging. Paging orders by an int key, skips and takes on the server, then passes the fetched
 * list to a second delegate for work in memory. Exceptions are shown in a message box instead of
 * being thrown, so callers get 0 or null.
 */
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using VELRATOR.ServicesModuleProject;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Security;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    public static class CommonFunctions
    {
        //-----------------------------------------------------------------------------------------------------
        public static string SelectNotNull(params string[] list)
        {
            // Scans the arguments in order and returns the first non-null one, so (null, "a", "b")
            // yields "a"; with no arguments or only nulls it returns null.
            foreach (string str in list)
            if (str != null) return str;
            return null;
        }

        //--------------------------------------------------------------------------------------------------
        public static string NameOfTypeRev1<T>()
        {
            string name1 = SIGlobal.NameOfTypeRev1<T>();
            // With a single argument SelectNotNull returns it unchanged, so a null name from
            // SIGlobal comes back as null.
            string filterName = SelectNotNull(name1);
            return filterName;
        }

        //-------------------------------------------------------------------------------------------
        public static async Task<int> QFMCRev3<T>(Func<DbContext, IQueryable<T>> func, DbContext ctx)
        {
            // Any failure, including a null func or a database error, is shown in a message box
            // and reported as a count of 0, so callers cannot tell an empty result from an error.
            try
            {
                if (func == null)        throw new Exception("func is null");
                IQueryable<T> iqueryable1 = func(ctx);
                StopwatchService sw = new StopwatchService();
                sw.Start();

                // CountAsync sends a count query to the database, so the rows themselves are not
                // loaded.
                int rec_count = await iqueryable1.CountAsync();
                sw.Stop();
                return rec_count;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return 0;
            }
        }

        //-------------------------------------------------------------------------------------------
        public static async Task<int> QFMCRev4<T, F>(F filter, Func<F, DbContext, IQueryable<T>> func, DbContext ctx)
        {
            try
            {
                if (func == null) throw new Exception("func is null");
                // Works the same as QFMCRev3, except that the filter object is passed through to
                // func, which builds the query from it.
                IQueryable<T> iqueryable1 = func(filter, ctx);
                StopwatchService sw = new StopwatchService();
                sw.Start();

                int rec_count = await iqueryable1.CountAsync();
                sw.Stop();
                return rec_count;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return 0;
            }
        }

        //-------------------------------------------------------------------
        public static async Task<List<T>> FQFMRev2<T>(int start, int pageSize, Func<DbContext, IQueryable<T>> func, Func<List<T>, List<T>> func2, System.Linq.Expressions.Expression<Func<T, int>> expr, DbContext ctx)
        {
            try
            {
                if (func == null || func2 == null) throw new Exception("func arg is null");

                IQueryable<T> iqueryable1 = func(ctx);
                // OrderBy must come before Skip and Take because LINQ to Entities rejects Skip on
                // an unordered query; with start 20 and pageSize 10 this returns the 21st to 30th
                // rows by expr.
                iqueryable1 = iqueryable1.OrderBy(expr).Skip(start).Take(pageSize);
                StopwatchService sw = new StopwatchService();
                sw.Start();
                List<T> target_list = await iqueryable1.ToListAsync();
                sw.Stop();
                // func2 runs in memory on the fetched page only, after the database query
                // completes, and its result replaces the list.
                target_list = func2(target_list);

                return target_list;
            }
            catch (Exception ex)
            {
                // On failure the error is shown and null is returned, so callers must check for
                // null before using the page.
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

        //-------------------------------------------------------------------------------------
        public static async Task<List<T>> FQFMRev3<T, F>(int start, int pageSize, F filter, Func<F, DbContext, IQueryable<T>> func, Func<List<T>, List<T>> func2, System.Linq.Expressions.Expression<Func<T, int>> expr, DbContext ctx)
        {
            try
            {
                if (func == null || func2 == null) throw new Exception("func arg is null");
                // Pages the same way as FQFMRev2, with the filter handed to func to shape the
                // query before ordering.
                IQueryable<T> iqueryable1 = func(filter, ctx);
                iqueryable1 = iqueryable1.OrderBy(expr).Skip(start).Take(pageSize);
                StopwatchService sw = new StopwatchService();
                sw.Start();
                List<T> target_list = await iqueryable1.ToListAsync();
                sw.Stop();
                target_list = func2(target_list);

                return target_list;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return null;
            }
        }

    }
}
