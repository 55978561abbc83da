/*
 * Runs Entity Framework queries that callers build from a fresh ClisCtx, times the database call
 * and logs the elapsed milliseconds under a short label for the result type. QFMCRev3 counts the
 * rows of a query, and FQFMRev2 orders a query, cuts one page from it and passes the loaded list
 * through a caller-supplied step. Both methods catch any exception, show it in a message box and
 * return a fallback value (0 or null) rather than rethrowing. NameOfTypeRev1 supplies the label
 * for the log message.
 */
using VELRATOR.ServicesModuleProject;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// Used as a good idea to place your common functions
    /// in public static class.
    /// For instance count EF query.
    /// </summary>
    public static class CommonFunctions
    {
        public static async Task<int> QFMCRev3<T>(Func<DbContext, IQueryable<T>> func)
        {
            try
            {
                // A null func is caught below, so the caller gets 0, the same result as an empty
                // query.
                if (func is null)
                    throw new Exception($"{nameof(func)} is null");

                // The count is awaited inside the using block because the query needs the context,
                // which is disposed when the block ends.
                using (ClisCtx ctx = new ClisCtx())
                {
                    IQueryable<T> variableContext = func(ctx);
                    StopwatchService s = new StopwatchService();
                    s.Start();
                    int count = await variableContext.CountAsync();
                    s.Stop();

                    string typename = CommonFunctions.NameOfTypeRev1<T>();
                    // For a T other than the three known types the label is null, so the message
                    // starts with " counting".
                    Animal.Logger.Log($"{typename} counting EF query took {s.Milliseconds}", Category.Debug, Priority.High);

                    return count;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            // Reached only after an exception has been shown.
            return 0;
        }

        /// <summary>
        /// Drops trailing commas and spaces, e.g. "a, b, " gives "a, b".
        /// </summary>
        public static string TrimEndingComma(this string value) => value.TrimEnd(' ', ',');

        public static string NameOfTypeRev1<T>()
        {
            if (typeof(T) == typeof(Animal))
                return "animal";
            else if (typeof(T) == typeof(Sample))
                return "sample";
            else if (typeof(T) == typeof(Test))
                return "test";

            // Any other type gets null, which the log messages then print as an empty label.
            return null;
        }

        public static async Task<List<T>> FQFMRev2<T>(int start, int pageSize, Func<DbContext, IQueryable<T>> func, Func<List<T>, List<T>> func2, System.Linq.Expressions.Expression<Func<T, int>> expr)
        {
            try
            {
                if (func is null || func2 is null)
                    throw new Exception("func arg is null");

                using (ClisCtx ctx = new ClisCtx())
                {
                    IQueryable<T> variableContext = func(ctx);
                    // Skip needs an ordered query, so expr fixes the order first; for example,
                    // start 20 and pageSize 10 return the 21st to 30th rows by expr.
                    variableContext = variableContext.OrderBy(expr).Skip(start).Take(pageSize);

                    StopwatchService s = new StopwatchService();
                    s.Start();
                    List<T> results = await variableContext.ToListAsync();
                    s.Stop();

                    string typename = CommonFunctions.NameOfTypeRev1<T>();
                    Animal.Logger.Log($"{typename} paging EF query took {s.Milliseconds}", Category.Debug, Priority.High);

                    // func2 runs on the loaded list, outside the timed span, so its cost is not in
                    // the logged time.
                    results = func2(results);

                    return results;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            // Reached only after an exception, so callers must handle a null list.
            return null;
        }
    }
}
