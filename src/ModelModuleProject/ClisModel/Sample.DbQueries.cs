/*
 * Database checks and list queries for Sample records. Each method opens its own ClisCtx and
 * disposes it before returning, so no state is shared between calls. The check methods look up
 * stored rows with this instance's LabNr and compare their FullText with this instance's, often
 * line by line. The list and master-view queries return either all rows, Id-ordered pages, or
 * filtered pages and counts built by CommonFunctions.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.Db;


namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Sample : ICloneable, IDuplicate, IGeneratedId, IDbId, ILabTypes<Sample>, ILogText, IDataErrorInfo, IStringTableConverter,
       IDbQueryForMaster<Sample>, IDbQuery<Sample>, IInteractions<Sample>, IGroupInteractions<List<Sample>>, IDialogBuilder,
       ITypeDbId, ITypeParent<Animal, Sample>, ITypeCommands, INextDbId, IRefreshModel<Sample>, IDictionaries, ITestEntity<Sample>, ISlave<Test>, ISlave<Animal>,
       ITypeStatus, IFilter, IViewResource
    {

        /// <summary>
        /// Returns true only when no stored Sample has this LabNr. CountAsync runs the count in the
        /// database, so no rows are loaded.
        /// </summary>
        public async Task<bool> CanWriteToDbAsync()
        {
            using (var ctx = new ClisCtx())
            {
                var refSample = new Sample();
                IQueryable<Sample> query = refSample.QueryAll(ctx).Where(a => a.LabNr == LabNr);
                int count = await query.CountAsync();
                if (count == 0)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Zero matching rows gives false, more than one throws, and exactly one gives true only
        /// when its FullText equals this FullText exactly.
        /// </summary>
        public async Task<bool> IsIdenticalToDbItemAsync()
        {
            using (var ctx = new ClisCtx())
            {
                var refSample = new Sample();
                List<Sample> dbItems = await refSample.QueryAll(ctx).Where(a => a.LabNr == LabNr).ToListAsync();
                if (dbItems.Count > 1)
                    throw new Exception("More then one Sample with id" + LabNr + "in database!");
                if (dbItems.Count == 1)
                {
                    if (dbItems[0].FullText == FullText)
                        return true;
                }
                return false;
            }
        }
        public async Task<bool> HasAnalysisFormulation()
        {
            using (var ctx = new ClisCtx())
            {
                var refSample = new Sample();
                List<Sample> dbItems = await refSample.QueryAll(ctx).Where(a => a.LabNr == LabNr).ToListAsync();
                if (dbItems.Count > 1)
                    throw new Exception("More then one Sample with id" + LabNr + "in database!");
                if (dbItems.Count == 1)
                {
                    // Splitting on both CRLF and LF handles either line ending, and
                    // StringSplitOptions.None keeps empty lines so each index matches the same
                    // line position in both texts.
                    string[] dbItemLines = dbItems[0].FullText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                    string[] refItemLines = FullText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                    if (dbItemLines[0] == refItemLines[0])
                    {
                        // True only when the stored row has the literal "null" at line indices 7,
                        // 9 and 10 and this text has something else at all three. Once the first
                        // lines match, both texts need at least 11 lines or the indexing throws.
                        if (dbItemLines[9] == "null" && refItemLines[9] != "null" && dbItemLines[7] == "null" && refItemLines[7] != "null"
                            && dbItemLines[10] == "null" && refItemLines[10] != "null")
                            return true;
                    }
                }

                return false;
            }
        }

        public async Task<bool> HasEmptyAnalysisFormulation()
        {
            using (var ctx = new ClisCtx())
            {
                var refSample = new Sample();
                List<Sample> dbItems = await refSample.QueryAll(ctx).Where(a => a.LabNr == LabNr).ToListAsync();
                if (dbItems.Count > 1)
                    throw new Exception("More then one Sample with id" + LabNr + "in database!");
                if (dbItems.Count == 1)
                {
                    string[] dbItemLines = dbItems[0].FullText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                    string[] refItemLines = FullText.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                    // Succeeds only when the stored text has fewer lines than this one and every
                    // stored line occurs somewhere in this text, ignoring order. For example,
                    // stored "A\nB" against "A\nB\nC" gives true, while stored "A\nX" gives false
                    // at X. Equal line counts give false.
                    if (dbItemLines.Length < refItemLines.Length)
                    {
                        foreach (var dbItem in dbItemLines) {
                            var test = refItemLines.FirstOrDefault(l => l == dbItem);
                            // Split never yields null elements, so a null here means this text has
                            // no matching line.
                            if (test == null)
                                return false;
                        }
                        return true;
                    }
                }
                return false;
            }

        }

        public async Task<List<Sample>> DbItemListAsync()
        {
            using (var ctx = new ClisCtx())
            {
                List<Sample> items = new List<Sample>();
                // The empty list created above is replaced by the query result.
                items = await QueryAll(ctx).ToListAsync();
                return items;
            }
        }

        public async Task<List<Sample>> DbItemListAsync(int start, int count)
        {
            using (var ctx = new ClisCtx())
            {
                List<Sample> items = new List<Sample>();
                // Ordering by Id makes the paging repeatable; start 20 with count 10 returns the
                // 21st to 30th rows.
                items = await QueryAll(ctx).OrderBy(c => c.Id).Skip(start).Take(count).ToListAsync();
                return items;
            }
        }

        /// <summary>
        /// Hands the page bounds, FilterQuery, FilterList and the current OrderByArg() to
        /// CommonFunctions.FQFMRev2.
        /// </summary>
        public async Task<List<Sample>> FilterQueryForMaster(int start, int pageSize)
        {
            return await CommonFunctions.FQFMRev2<Sample>(
                start,
                pageSize,
                FilterQuery,
                FilterList,
                OrderByArg());
        }

        /// <summary>
        /// Counterpart to FilterQueryForMaster that uses only FilterQuery and returns a row count.
        /// </summary>
        public async Task<int> QueryFMCCountAsync()
        {
            return await CommonFunctions.QFMCRev3<Sample>(
                FilterQuery);
        }

    }


}
