/*
 * Seeds dictionary tables and loads entities through IDbService. Inserts happen only when the
 * target set is empty, and each inserted item is logged twice: once to the database as an L record
 * and once to the logger. Other helpers copy query results into lists, merge items into an
 * ObservableCollection, and append a value or the word "null" plus a newline to a StringBuilder.
 */
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ToolModuleProject;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    public static class ModelTool
    {
        public static void InsertDictionaries<T, L>(string typeName, List<string> names, IDbService dal, DbContext ctx, ILoggerFacade logger) 
                                                    where T : class, IDictionarie, ILogText, new()
                                                    where L : class, ILogObj, new()
        {
            // Seeding runs only when the table has zero rows. A table with any row is left as it
            // is, even if some names are not in it.
            int count = ctx.Set<T>().Count();//brak .Count() w DbContext
            //Dictionaries
            if (count == 0)
            {
                foreach (string nam in names)
                {
                    // No duplicate check is made here, so a name that appears twice in the list is
                    // inserted twice.
                    var obj = new T() { Name = Tool.ParseStr(nam) };
                    //insert
                    dal.Insert<T>(obj, ctx);

                    // "I" marks an insert. The logger text is the parsed typeName followed by "
                    // I".
                    Loging.LogDb<T, L>(dal, ctx, obj, "I");
                    Loging.Log<T>(logger, Tool.ParseStr(typeName) + " I", obj);
                }
            }
        }

        /// <summary>
        /// This overload rewrites Name on the caller's own objects. Any exception is shown in a
        /// message box rather than thrown, and items before the failure have already gone through
        /// dal.Insert.
        /// </summary>
        public static void InsertDictionaries<T, L>(string typeName, List<T> list, IDbService dal, DbContext ctx, ILoggerFacade logger)
                                                    where T : class, IDictionarie, ILogText, new()
                                                    where L : class, ILogObj, new()
        {
            try
            {
                int count = ctx.Set<T>().Count();//brak .Count() w DbContext
                                                 //Dictionaries   

                if (count == 0)
                {
                    foreach (T item in list)
                    {
                        item.Name = Tool.ParseStr(item.Name);
                        //insert
                        dal.Insert<T>(item, ctx);

                        Loging.LogDb<T, L>(dal, ctx, item, "I");
                        Loging.Log<T>(logger, Tool.ParseStr(typeName) + " I", item);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Unlike the list overloads, the string overloads have no try/catch, so a failure reaches
        /// the awaiting caller.
        /// </summary>
        public static async Task InsertDictionariesAsync<T, L>(string typeName, List<string> names, IDbService dal, DbContext ctx, ILoggerFacade logger)
                                                    where T : class, IDictionarie, ILogText, new()
                                                    where L : class, ILogObj, new()
        {
            int count = await ctx.Set<T>().CountAsync();
            // Dictionaries
            if (count == 0)
            {
                foreach (var name in names)
                {
                    var obj = new T() { Name = Tool.ParseStr(name) };
                    // Insert asynchronously
                    await dal.InsertAsync<T>(obj, ctx);

                    await Loging.LogDbAsync<T, L>(dal, ctx, obj, "I");
                    // The logger call stays synchronous and runs only after the database log entry
                    // has been awaited.
                    Loging.Log<T>(logger, Tool.ParseStr(typeName) + " I", obj);
                }
            }
        }

        public static async Task InsertDictionariesAsync<T, L>(string typeName, List<T> list, IDbService dal, DbContext ctx, ILoggerFacade logger)
                                                   where T : class, IDictionarie, ILogText, new()
                                                   where L : class, ILogObj, new()
        {
            try
            {
                int count = await ctx.Set<T>().CountAsync();
                // Dictionaries   
                if (count == 0)
                {
                    foreach (T item in list)
                    {
                        item.Name = Tool.ParseStr(item.Name);
                        // Insert asynchronously
                        await dal.InsertAsync<T>(item, ctx);

                        await Loging.LogDbAsync<T, L>(dal, ctx, item, "I");
                        Loging.Log<T>(logger, Tool.ParseStr(typeName) + " I", item);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }


        /// <summary>
        /// The query is enumerated once into a new list, so later changes to the list do not touch
        /// the query.
        /// </summary>
        public static List<T> LoadItems<T>(IDbService dal, DbContext ctx) where T : class
        {
            var query = dal.GetItems<T>(ctx);
            var list = new List<T>();
            list.AddRange(query);

            return list;
        }
        public static async Task<List<T>> LoadItemsAsync<T>(IDbService dal, DbContext ctx) where T : class
        {
            var query = await dal.GetItemsAsync<T>(ctx);
            var list = new List<T>();
            list.AddRange(query);

            return list;
        }



        /// <summary>
        /// Items are only ever added, never removed. Contains uses the default equality, so a
        /// reloaded object that is a different instance is added again unless its type overrides
        /// Equals.
        /// </summary>
        public static void UpdateCollection<T>(ObservableCollection<T> collection, IEnumerable<T> enumerable)
        {
            foreach (var item in enumerable)
            {
                if (!collection.Contains(item))
                {
                    //Restore from Database
                    collection.Add(item);
                }

            }
        }

        public static void PrintNull(this StringBuilder sb)
        {
            // "{1}{0}" writes the second argument and then the newline. For example,
            // PrintStringOrNull(sb, "Ann") appends "Ann" followed by Environment.NewLine.
            sb.AppendFormat("{1}{0}", Environment.NewLine, "null");
        }
        public static void PrintStringOrNull(this StringBuilder sb, string value)
        {
            // A whitespace-only string is treated like null and prints "null".
            if (!string.IsNullOrWhiteSpace(value))
                sb.AppendFormat("{1}{0}", Environment.NewLine, value);
            else
                sb.AppendFormat("{1}{0}", Environment.NewLine, "null");
        }
        public static void PrintDictionaryOrNull(this StringBuilder sb, DictionaryEntity value)
        {
            // The entity is written through its ToString.
            if (value != null)
                sb.AppendFormat("{1}{0}", Environment.NewLine, value);
            else
                sb.AppendFormat("{1}{0}", Environment.NewLine, "null");
        }
        public static void PrintNullableOrNull<T>(this StringBuilder sb, T? value) where T : struct
        {
            // Only the underlying value is written when one is present.
            if (value.HasValue)
                sb.AppendFormat("{1}{0}", Environment.NewLine, value);
            else
                sb.AppendFormat("{1}{0}", Environment.NewLine, "null");
        }
    }   
}
