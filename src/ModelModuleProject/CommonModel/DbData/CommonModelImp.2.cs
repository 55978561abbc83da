/*
 * Answers paged and unpaged entity queries for a master list, and opens a new C context for every
 * call. The base query comes from a new T's QueryAll, so each entity type decides what it returns.
 * Pages are ordered by DbId, and count and filtered paging go to CommonFunctions with this class's
 * query, list filter and ordering delegates. The QueryAll here returns the whole DbSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using System.Threading.Tasks;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class CommonModelImp<C, T> : CommonModelImp, IDbQueryForMaster<C, T>, IDbQuery<T> where C : DbContext, new()
       where T : class, IDbQuery<T>, ITypeDbId, new()
    {
        //Consume IDbQueryForMaster

        public async Task<List<T>> QueryForMaster()
        {
            List<T> results = null;

            var r = new T();
            var i = r as IDbQuery<T>;
            if (i != null)
                using (var ctx = new C())
                {
                    results = new List<T>();
                    // The list is built before the using block disposes the context, because the
                    // query cannot run after that.
                    results = await i.QueryAll(ctx).ToListAsync();
                }
            return results;
        }

        public async Task<List<T>> QueryForMaster(int start, int count)
        {
            List<T> results = null;

            var r = new T();
            var i = r as IDbQuery<T>;
            var it = r as ITypeDbId;
            if (i != null && it != null)
                using (var ctx = new C())
                {
                    results = new List<T>();
                    // LINQ to Entities needs an OrderBy before Skip; with start 20 and count 10
                    // this returns the 21st to 30th rows by DbId.
                    results = await i.QueryAll(ctx)
                        .OrderBy(c => c.DbId).Skip(start).Take(count)
                        .ToListAsync();
                }
            return results;
        }

        public async Task<int> QueryForMasterCount()
        {
            using (var ctx = new C())
            {
                // The result is awaited inside the using block, so the context stays open while
                // the work runs.
                return await CommonFunctions.QFMCRev3<T>(FilterQuery, ctx);
            }
        }

        public async Task<List<T>> FilterQueryForMaster(int start, int pageSize)
        {
            using (var ctx = new C())
            {
                var result = await CommonFunctions.FQFMRev2<T>(start, pageSize, FilterQuery,
                   FilterList, OrderByArg(), ctx);

                return result;
            }
        }

        /// <summary>
        /// Asks a new T for its base query, so any shaping an entity type adds in its QueryAll also
        /// applies here.
        /// </summary>
        private IQueryable<T> FilterQuery(DbContext ctx)
        {
            var t = new T();
            IQueryable<T> result = t.QueryAll(ctx);
            return result;
        }

        /// <summary>
        /// Hands back the same list unchanged, so no rows are filtered after loading.
        /// </summary>
        private static List<T> FilterList(List<T> results)
        {
            return results;
        }

        //End Consume IDbQueryForMaster

        private static Expression<Func<T, int>> OrderByArg()
        {
            // Builds c => ((ITypeDbId)c).DbId as an expression tree rather than a delegate, so EF
            // can turn it into SQL ordering; the property is read through the interface that T is
            // known to implement.
            var pe = Expression.Parameter(typeof(T), "c");
            var exo = Expression.Convert(pe, typeof(ITypeDbId));
            Expression<Func<T, int>> result = 
                Expression.Lambda<Func<T, int>>(
                Expression.Property(
                        exo,
                        typeof(ITypeDbId).GetMethod("get_DbId")
                        ),
                        new ParameterExpression[] { pe }
                        );
            return result;
        }

        /// <summary>
        /// Returns the full set as a query; nothing runs until it is enumerated.
        /// </summary>
        public  IQueryable<T> QueryAll(DbContext ctx)
        {
            var dbSet = ctx.Set<T>();
            return dbSet;
        }
    }
}
