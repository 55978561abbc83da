/*
 * Builds a filtered query of samples from text filter values, and sets each sample's status id
 * from its DNA concentration and the number of tests stored for it. FilterQuery starts from
 * QueryAll and adds one Where for each filter entry that is not blank, so callers get a query that
 * has not run yet. ResetNavigation turns loaded related objects into their foreign-key ids and
 * then clears those objects. CalculateStatus, CalculateStatusAsync, CalcStatus and CalcStatusCond
 * share one status rule, look the status up by name in StatusDb and pass the sample to
 * IDbService.Update. The instance methods catch exceptions and show them in a message box, while
 * the static batch methods let them reach the caller.
 */
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.Db;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public partial class Sample : ICloneable, IDuplicate ,IGeneratedId, IDbId, ILabTypes<Sample>, 
        ILogText, IDataErrorInfo, IStringTableConverter, IDbQueryForMaster<Sample>, 
        IDbQuery<Sample>, IInteractions<Sample>, IGroupInteractions<List<Sample>>,
        IDialogBuilder, ITypeDbId, ITypeParent<Animal, Sample>, ITypeCommands, 
        INextDbId, IRefreshModel<Sample>, IDictionaries, ITestEntity<Sample>,
        ISlave<Test>,ISlave<Animal>,ITypeStatus,IFilter, IViewResource
    {
        /// <summary>
        /// Each filter value that is set adds a Where, and EF joins them with AND. Setting SampleId
        /// and Status, for example, returns only samples that match both.
        /// </summary>
        private IQueryable<Sample> FilterQuery(DbContext ctx)
        {
            // Nothing runs against the database here. The query is only built up and runs when the
            // caller enumerates it.
            IQueryable<Sample> query = QueryAll(ctx);
            // Each value is copied into a local before the lambda uses it, so the query captures
            // that string and not a later read of the filter object.
            var sId = filters[1].SampleId;
            if (!string.IsNullOrWhiteSpace(sId))
            {
                // Contains gives a substring match, so the filter "12" matches LabNr "A120" and
                // "312". SampleIdEqual below needs the whole LabNr to match.
                query = query.Where(o => o.LabNr.Contains(sId));
            }
            var sIdE = filters[1].SampleIdEqual;
            if (!string.IsNullOrWhiteSpace(sIdE))
            {
                query = query.Where(o => o.LabNr == sIdE);
            }
            var saId = filters[1].AnimalId;
            if (!string.IsNullOrWhiteSpace(saId))
            {
                query = query.Where(o => o.Animal.IdStr.Contains(saId));
            }
            var sBr = filters[1].BreederId;
            if (!string.IsNullOrWhiteSpace(sBr))
            {
                // The BreederId filter text is matched as a substring of Nr, not of a field named
                // after breeders.
                query = query.Where(o => o.Nr.Contains(sBr));
            }
            var sTy = filters[1].Type;
            if (!string.IsNullOrWhiteSpace(sTy))
            {
                // The filter goes through the SampleType navigation and compares by name. Samples
                // with no SampleType row cannot match a non-blank type filter.
                query = query.Where(o => o.SampleType.Name == sTy);
            }
            var sSt = filters[1].Status;
            if (!string.IsNullOrWhiteSpace(sSt))
            {
                query = query.Where(o => o.SampleStatus.Name == sSt);
            }
            // For each date field, the Equal, Less and Greater filters are independent. Setting
            // both Greater and Less gives an inclusive range, so with Greater "a" and Less "b"
            // only dates where a <= date <= b remain.
            if (!string.IsNullOrWhiteSpace(filters[1].CollectionDateEqual))
            {
                // The parsed value comes from whatever Tool.GetDateTime returns for this text and
                // its fixed second argument. The comparison uses that value as it is.
                var colldE = 
                    Tool.GetDateTime(filters[1].CollectionDateEqual,new DateTime(1410));
                query = query.Where(o => o.CollectionDate == colldE);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].CollectionDateLess))
            {
                var colldL =
                    Tool.GetDateTime(filters[1].CollectionDateLess, new DateTime(1410));
                query = query.Where(o => o.CollectionDate <= colldL);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].CollectionDateGreater))
            {
                var colldG =
                    Tool.GetDateTime(filters[1].CollectionDateGreater, new DateTime(1410));
                query = query.Where(o => o.CollectionDate >= colldG);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].AdmissionDateEqual))
            {
                var admdE =
                    Tool.GetDateTime(filters[1].AdmissionDateEqual, new DateTime(1410));
                query = query.Where(o => o.AdmissionDate == admdE);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].AdmissionDateLess))
            {
                var admdL =
                    Tool.GetDateTime(filters[1].AdmissionDateLess, new DateTime(1410));
                query = query.Where(o => o.AdmissionDate <= admdL);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].AdmissionDateGreater))
            {
                var admdG =
                    Tool.GetDateTime(filters[1].AdmissionDateGreater, new DateTime(1410));
                query = query.Where(o => o.AdmissionDate >= admdG);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].IsolationDateEqual))
            {
                var isoldE =
                    Tool.GetDateTime(filters[1].IsolationDateEqual, new DateTime(1410));
                query = query.Where(o => o.IsolationDate == isoldE);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].IsolationDateLess))
            {
                var isoldL =
                    Tool.GetDateTime(filters[1].IsolationDateLess, new DateTime(1410));
                query = query.Where(o => o.IsolationDate <= isoldL);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].IsolationDateGreater))
            {
                var isoldG =
                    Tool.GetDateTime(filters[1].IsolationDateGreater, new DateTime(1410));
                query = query.Where(o => o.IsolationDate >= isoldG);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].DeadlineEqual))
            {
                var deadE =
                    Tool.GetDateTime(filters[1].DeadlineEqual, new DateTime(1410));
                query = query.Where(o => o.DeadlineDate == deadE);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].DeadlineLess))
            {
                var deadL =
                    Tool.GetDateTime(filters[1].DeadlineLess, new DateTime(1410));
                query = query.Where(o => o.DeadlineDate <= deadL);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].DeadlineGreater))
            {
                var deadG =
                    Tool.GetDateTime(filters[1].DeadlineGreater, new DateTime(1410));
                query = query.Where(o => o.DeadlineDate >= deadG);
            }
            var sQy = filters[1].Quantity;
            if (!string.IsNullOrWhiteSpace(sQy))
            {
                query = query.Where(o => o.Quantity.Name == sQy);
            }
            // DNAConcentration can be null, as the status methods show. In SQL a null never
            // satisfies ==, <= or >= against a number, so samples with no concentration drop out
            // once any of these three filters is set.
            if (!string.IsNullOrWhiteSpace(filters[1].DNAConcentrationEqual))
            {
                var dnaCE =
                    Tool.GetDouble(filters[1].DNAConcentrationEqual, -1);
                query = query.Where(o => o.DNAConcentration == dnaCE);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].DNAConcentrationLess))
            {
                var dnaCL =
                    Tool.GetDouble(filters[1].DNAConcentrationLess, -1);
                query = query.Where(o => o.DNAConcentration <= dnaCL);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].DNAConcentrationGreater))
            {
                var dnaCG =
                    Tool.GetDouble(filters[1].DNAConcentrationGreater, -1);
                query = query.Where(o => o.DNAConcentration >= dnaCG);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].Nr260280Equal))
            {
                var p26080E =
                    Tool.GetDouble(filters[1].Nr260280Equal, -1);
                query = query.Where(o => o.nr260280 == p26080E);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].Nr260280Less))
            {
                var p26080L =
                    Tool.GetDouble(filters[1].Nr260280Less, -1);
                query = query.Where(o => o.nr260280 <= p26080L);
            }
            if (!string.IsNullOrWhiteSpace(filters[1].Nr260280Greater))
            {
                var p26080G =
                    Tool.GetDouble(filters[1].Nr260280Greater, -1);
                query = query.Where(o => o.nr260280 >= p26080G);
            }
            // The filter text is turned into a nullable bool and compared with IsIzolatOk for
            // equality.
            if (!string.IsNullOrWhiteSpace(filters[1].IsolateValidation))
            {
                var val = Tool.GetNullableBool(filters[1].IsolateValidation, null);
                query = query.Where(o => o.IsIzolatOk == val);
            }
            var isQy = filters[1].IsolateQuantity;
            if (!string.IsNullOrWhiteSpace(isQy))
            {
                query = query.Where(o => o.IzolatQuantity.Name == isQy);
            }
            var nte = filters[1].Note;
            if (!string.IsNullOrWhiteSpace(nte))
            {
                // Note must match the filter text exactly, unlike the substring filters on LabNr,
                // Animal.IdStr and Nr.
                query = query.Where(o => o.Note == nte);
            }
            // The query may come back with no filters added, and then it is just QueryAll(ctx).
            return query;
        }

        /// <summary>
        /// Copies each loaded related object to its id property and then sets the object to null,
        /// leaving only ids on the sample. If a name or animal is not found, FirstOrDefault returns
        /// null and reading Id throws. The catch then shows the exception, and the steps after the
        /// failing one are skipped, so earlier properties stay cleared and later ones stay loaded.
        /// </summary>
        public void ResetNavigation()
        {
            try
            {
                using (var ctx = new ClisCtx())
                {
                    if (SampleStatus != null)
                    {
                        // The id is looked up again by Name in StatusDb, not taken from the
                        // attached object. The status name therefore has to be in StatusDb.
                        SampleStatusId = StatusDb.FirstOrDefault(s => s.Name == SampleStatus.Name).Id;
                        SampleStatus = null;
                    }
                    if (SampleType != null)
                    {
                        SampleTypeId = TypesDb.FirstOrDefault(s => s.Name == SampleType.Name).Id;
                        SampleType = null;
                    }
                    if (Quantity != null)
                    {
                        QuantityId = QuantityDb.FirstOrDefault(s => s.Name == Quantity.Name).Id;
                        Quantity = null;
                    }
                    if (this.IzolatQuantity != null)
                    {
                        IzolatQuantityId = QuantityDb.FirstOrDefault(s => s.Name == IzolatQuantity.Name).Id;
                        IzolatQuantity = null;
                    }
                    // Child tests are dropped without keeping any ids, since the tests carry the
                    // SampleId link themselves.
                    if (Tests != null)
                    {
                        Tests = null;
                    }
                    if (Animal != null)
                    {
                        // The context is used only here. The animal is read from the database by
                        // its own Id, so the assigned value equals Animal.Id when that row exists,
                        // and the step throws when it does not.
                        AnimalId = ctx.Set<Animal>().FirstOrDefault(a=>a.Id==Animal.Id).Id;
                        Animal = null;
                    }
                }
            }
            catch (Exception e)
            {
                // The error is shown to the user and not rethrown, so callers cannot tell that the
                // reset stopped partway.
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Returns the ids of all tests whose SampleId equals this sample's Id. The list is empty
        /// when there are none.
        /// </summary>
        public async Task<List<int>> ChildIdsAsync()
        {
            using (var ctx = new ClisCtx())
            {
                // The await sits inside the using block, so the context stays open until the query
                // has finished.
                return await ctx.Tests.Where(o => o.SampleId == Id).Select(o => o.Id).ToListAsync();
            }
        }

        public List<int> ChildIds()
        {
            using (var ctx = new ClisCtx())
            {
                return ctx.Tests.Where(o => o.SampleId == Id).Select(o => o.Id).ToList();
            }
        }

        /// <summary>
        /// Изолят ок - не важно какое кол-во, есть концентрация.
        /// 
        /// Изолят новый - нет даже концентрации
        /// 
        /// Анализы - есть даже хотя бы один анализ
        /// </summary>
        public async Task CalculateStatusAsync(DbContext ctx,IDbService dal)
        {
            // The same rule as CalculateStatus, with an async count. Any exception, including a
            // status name missing from StatusDb, is shown in a message box and not passed back to
            // the caller.
            try
            {
                // The count comes from the database, so tests that are only added to ctx and not
                // yet saved are not counted.
                var tCnt = await ctx.Set<Test>().Where(o => o.SampleId == Id).CountAsync();
                // The four branches cover every case. With no concentration and no tests the
                // status is NEW SAMPLE, with a concentration and no tests it is ISOLATED SAMPLE,
                // and with both it is TESTED SAMPLE. The else case is a null concentration with at
                // least one test, for example null concentration and 2 tests, which gives ERROR.
                if (DNAConcentration == null && tCnt == 0)
                {
                    SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "NEW SAMPLE").Id;
                }
                else if (DNAConcentration != null && tCnt == 0)
                {
                    SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "ISOLATED SAMPLE").Id;
                }
                else if (DNAConcentration != null && tCnt > 0)
                {
                    SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "TESTED SAMPLE").Id;
                }
                else
                {
                    SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "ERROR").Id;
                }
                // Only SampleStatusId has changed at this point. The sample is passed to
                // dal.Update with the same context that did the count.
                dal.Update<Sample>(this, ctx);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        public void CalculateStatus(DbContext ctx,IDbService dal)
        {
            try
            {
                // A synchronous count of stored tests for this sample. It feeds the same four-way
                // rule as CalculateStatusAsync.
                var tCnt = ctx.Set<Test>().Where(o => o.SampleId == Id).Count();
                if (DNAConcentration == null && tCnt == 0)
                {
                    SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "NEW SAMPLE").Id;
                }else
                if (DNAConcentration != null && tCnt == 0)
                {
                    SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "ISOLATED SAMPLE").Id;
                }else
                if (DNAConcentration != null && tCnt > 0)
                {
                    SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "TESTED SAMPLE").Id;
                }
                else
                {
                    SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "ERROR").Id;
                }
                dal.Update<Sample>(this, ctx);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Despite the method name, the lookup is by LabNr, not by Id. It returns null when no row
        /// has this LabNr.
        /// </summary>
        public Sample SampleById()
        {
            using (var ctx=new ClisCtx())
            {
                // No ordering is given, so when several rows share the LabNr the query does not
                // fix which one is returned.
                return ctx.Samples.Where(o => o.LabNr == this.LabNr).FirstOrDefault();
            }
        }

        /// <summary>
        /// No try/catch here, so a lookup failure or an Update exception reaches the caller after
        /// some samples may already have been updated.
        /// </summary>
        public static async Task CalcStatus(IDbService dal, ClisCtx ctx, List<Sample> list)
        {
            // Samples are reloaded by Id through ctx so that the status is set on tracked entities
            // rather than on the caller's instances in list. Ids in list that have no row are
            // skipped.
            // The Ids are taken out of the lists first, because EF6 can send only a list of
            // primitive values to the database.
            var ids = list.Select(oo => oo.Id).ToList();
            // Contains on a list of ids yields each matching row once. If list holds the same
            // sample twice, it is still updated only once.
            var samples = await ctx.Samples
                .Where(o => ids.Contains(o.Id)).ToListAsync();
            var sampleIds = samples.Select(oo => oo.Id).ToList();
            // All tests for the loaded samples come back in one query. The counts are then taken
            // in memory, so the batch needs two queries whatever its size.
            var tests = await ctx.Tests
                .Where(o => sampleIds.Contains(o.SampleId)).ToListAsync();
            foreach (var s in samples)
            {
                // With 3 tests loaded for this sample, tCnt is 3. A sample with no loaded tests
                // gets 0.
                var tCnt = tests.Where(o => o.SampleId == s.Id).Count();
                if (s.DNAConcentration == null && tCnt == 0)
                {
                    s.SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "NEW SAMPLE").Id;
                }
                else
                if (s.DNAConcentration != null && tCnt == 0)
                {
                    s.SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "ISOLATED SAMPLE").Id;
                }
                else
                if (s.DNAConcentration != null && tCnt > 0)
                {
                    s.SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "TESTED SAMPLE").Id;
                }
                else
                {
                    s.SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "ERROR").Id;
                }
                // Each tracked sample is passed to dal.Update with the shared context inside the
                // loop.
                dal.Update<Sample>(s, ctx);
            }
        }

        /// <summary>
        /// Each decision's FromDb has to be non-null, since its Id is read before any query runs.
        /// </summary>
        public static async Task CalcStatusCond(IDbService dal, ClisCtx ctx,
            ObservableCollection<UpdateDecision<Sample>> list)
        {
            // The Ids come from each decision's FromDb sample. After that the logic matches
            // CalcStatus.
            var ids = list.Select(oo => oo.FromDb.Id).ToList();
            // Samples are reloaded through ctx, so the decisions' own Sample objects are not
            // changed by this method.
            var samples = await ctx.Samples
                .Where(o => ids.Contains(o.Id)).ToListAsync();
            var sampleIds = samples.Select(oo => oo.Id).ToList();
            var tests = await ctx.Tests
                .Where(o => sampleIds.Contains(o.SampleId)).ToListAsync();
            foreach (var s in samples)
            {
                var tCnt = tests.Where(o => o.SampleId == s.Id).Count();
                if (s.DNAConcentration == null && tCnt == 0)
                {
                    s.SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "NEW SAMPLE").Id;
                }
                else
                if (s.DNAConcentration != null && tCnt == 0)
                {
                    s.SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "ISOLATED SAMPLE").Id;
                }
                else
                if (s.DNAConcentration != null && tCnt > 0)
                {
                    s.SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "TESTED SAMPLE").Id;
                }
                else
                {
                    s.SampleStatusId = StatusDb.FirstOrDefault(o => o.Name == "ERROR").Id;
                }
                // As in CalcStatus, there is one Update per reloaded sample and nothing is caught
                // here.
                dal.Update<Sample>(s, ctx);
            }
        }
    }
}
