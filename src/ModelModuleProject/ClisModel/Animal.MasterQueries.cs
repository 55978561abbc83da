/*
 * Loads animals for a paged master list through Entity Framework. QueryAll builds one
 * eager-loading query, and the query methods build on it. Paged reads order by Id, skip to the
 * page start and take one page. QueryForMaster(start, count) first recounts the rows and reports a
 * changed total to ViewResource.Options. The filtered path narrows the query by the Id bounds in
 * the static filters and sets the total only on the first page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Animal : ICloneable, IDbId, ILabTypes<Animal>, IDictionaries, IFilter, ISlave<Sample>, ILogText, IDbQueryForMaster<Animal>, IDbQuery<Animal>, IInteractions<Animal>, IGroupInteractions<List<Animal>>, ITypeCommands, ITypeStatus, IRefreshModel<Animal>, IViewResource, IDialogBuilder, ITypeDbId, ITypeParents<Animal, Animal>, IDbName, IDataErrorInfo, ITestEntity<Animal>, IStringTableConverter, IDuplicate, IStringID<Animal>, IDataRowConverter
    {
        public IQueryable<Animal> QueryAll(DbContext ctx)
        {

            // Eager-loads the parents, the mother's father and the sexes, plus the samples with
            // their tests. The string path reaches each test's ChipType through the Tests
            // collection.
            IQueryable<Animal> query = ctx.Set<Animal>()
            .Include(b => b.Breeder)
            .Include(b => b.Dad)
                .Include(b => b.Dad.Sex)
            .Include(b => b.Mom)
                .Include(b => b.Mom.Sex)
                .Include(b => b.Mom.Dad)
                .Include(b => b.Mom.Dad.Sex)
            .Include(b => b.Race)
            .Include(b => b.Sex)
            .Include(b => b.Samples)
                .Include(b => b.Samples.Select(c => c.Animal))
                .Include(b => b.Samples.Select(c => c.Quantity))
                .Include(b => b.Samples.Select(c => c.IzolatQuantity))
                .Include(b => b.Samples.Select(c => c.SampleStatus))
                .Include(b => b.Samples.Select(c => c.SampleType))
                .Include(b => b.Samples.Select(c => c.Tests))
                    .Include("Samples.Tests.ChipType");
            return query;
        }
        public async Task<List<Animal>> QueryWithSamples()
        {
            var query = QueryAll(CtxGlb.Ctx);
            // The full set of animals is read without tracking, so the entities are detached from
            // the context.
            List<Animal> results = await query.AsNoTracking().ToListAsync();

            // Loads the samples whose "Animal.Id" equals this animal's Id. Each sample's Animal is
            // then filled from the matching item in results. Every Task.Run is awaited before the
            // next sample starts, so the fills run one at a time.
            this.Samples = await QuerySamples.QueryRepoAsync("Animal.Id", this.Id);
            foreach (var sample in this.Samples)
            {
                await Task.Run(() =>
                {
                    sample.Animal.LoadItems(results);
                });
            }

            return results;
        }

        /// <summary>
        /// Fills this animal from the loaded one with the same Id; Edit copies the data fields.
        /// </summary>
        public void LoadItems(List<Animal> items)
        {
            // When no loaded animal has this Id, the animal is left unchanged.
            var loaded = items.FirstOrDefault(a => a.Id == Id);
            if (loaded != null) Edit(loaded);
        }

        async public Task<List<Animal>> QueryForMaster()
        {
            var query = QueryAll(CtxGlb.Ctx);
            // Returns only the first page, whose size is RecordsPerPage.
            List<Animal> results = await query
                .AsNoTracking()
                .OrderBy(c => c.Id)
                .Take(ViewResource.Options.RecordsPerPage)
                .ToListAsync();

            return results;
        }
        async public Task<List<Animal>> QueryForMaster(int start, int count)
        {
            var query = QueryAll(CtxGlb.Ctx);
            // Example: with 50 rows, a start of 60 becomes 0 and the first page is returned. A
            // start equal to the count is kept.
            if (start > await QFMCRevision2())
                start = await QFMCRevision1();


            return await query
                .AsNoTracking()
                .OrderBy(z => z.Id)
                .Skip(start)
                .Take(count)
                .ToListAsync();
        }
        async public Task<int> QueryForMasterCount()
        {
            int records = await QueryAll(CtxGlb.Ctx)
                .AsNoTracking()
                .CountAsync();
            return records;
        }

        private async Task<int> QFMCRevision1()
        {
            // The page start becomes 0; the total already reported is kept.
            return await Task.FromResult(0);
        }
        private async Task<int> QFMCRevision2()
        {
            // Recounts on every call and notifies Options only when the total differs from the
            // stored RecordsCount.
            int count = await QueryAll(CtxGlb.Ctx).CountAsync();
            if (ViewResource.Options.RecordsCount != count) ViewResource.Options.RecordsCountChanged(count);
            return count;
        }

        async public Task<List<Animal>> FilterQueryForMaster(int start, int pageSize)
        {
            return await FQFMRev1(start, pageSize);
        }

        /// <summary>
        /// Both the filtered and unfiltered paging order by Id, so Skip and Take give stable pages.
        /// </summary>
        private static System.Linq.Expressions.Expression<Func<Animal, int>> OrderByArg()
        {
            return c => c.Id;
        }
        async private Task<List<Animal>> FQFMRev1(int start, int pageSize)
        {
            var query = FilterQuery(QueryAll(CtxGlb.Ctx));

            // The total is only set on the first page, so later pages keep the count of the
            // filtered query.
            if (start == 0) ViewResource.Options.RecordsCount = await query.CountAsync();

            // Filters in the query ordered by Id, then loads only the requested page.
            List<Animal> results = await query.OrderBy(OrderByArg()).Skip(start).Take(pageSize).ToListAsync();
            return results;
        }
        private static IQueryable<Animal> FilterQuery(IQueryable<Animal> query)
        {
            // The bounds are read from the static filters[0] and parsed with Tool.GetInt64, with
            // -1 passed as the second argument. Both bounds are exclusive. Example: Greater "10"
            // and Less "15" keep Ids 11 to 14.
            if (!string.IsNullOrWhiteSpace(filters[0].AnimalIdLess))
            {
                long aIdL = Tool.GetInt64(filters[0].AnimalIdLess, -1);
                query = query.Where(c => c.Id < aIdL);
            }

            if (!string.IsNullOrWhiteSpace(filters[0].AnimalIdGreater))
            {
                long aIdG = Tool.GetInt64(filters[0].AnimalIdGreater, -1);
                query = query.Where(c => c.Id > aIdG);
            }

            return query;
        }
        /// <summary>
        /// Applies the same exclusive Id bounds in memory to an already loaded list instead of to
        /// the query.
        /// </summary>
        private static List<Animal> FilterList(List<Animal> results)
        {
            if (!string.IsNullOrWhiteSpace(filters[0].AnimalIdLess))
            {
                long aIdL = Tool.GetInt64(filters[0].AnimalIdLess, -1);
                results = results.Where(c => c.Id < aIdL).ToList();
            }

            if (!string.IsNullOrWhiteSpace(filters[0].AnimalIdGreater))
            {
                long aIdG = Tool.GetInt64(filters[0].AnimalIdGreater, -1);
                results = results.Where(c => c.Id > aIdG).ToList();
            }


            return results;
        }
    }
}
