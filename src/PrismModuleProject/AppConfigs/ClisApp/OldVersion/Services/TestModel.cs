/*
 * Loads Test entities from an Entity Framework context together with their chip type, sample,
 * animal and parentage graph, and holds observable collections of tests, samples and animals for
 * binding. Every synchronous and asynchronous query goes through one shared include chain, so they
 * all return the same shape. The next test number is found by parsing the digits after the first
 * character of each TestId and adding one to the largest, either from the in-memory collection or
 * from a fresh database context.
 */
using Unity;
using Prism.Logging;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class TestModel : SharedModel<Test>, ITestModelService
    {
        #region Private Fields
        private ObservableCollection<Sample> samples;
        private ObservableCollection<Animal> animals;
        /// <summary>
        /// Written only by CalculateMean; MeanCallRate has no setter and raises no change
        /// notification when this value changes.
        /// </summary>
        private double meanCallRate;
        #endregion Private Fields

        #region QueryAllAsync
        public async Task<List<Test>> QueryAllAsync(System.Data.Entity.DbContext ctx)
        {
            // The query runs against the database when this method is awaited, not when it is
            // called.
            return await GenericQueryAll(ctx)
                .ToListAsync();
        }
        #endregion QueryAllAsync

        #region Public Properties
        public ObservableCollection<Sample> Child
        {
            get { return samples; }
            set { SetProperty(ref samples, value); }
        }

        public ObservableCollection<Animal> GrandChild
        {
            get { return animals; }
            set { SetProperty(ref animals, value); }
        }

        public double MeanCallRate
        {
            get { return meanCallRate; }
        }    
        #endregion Public Properties

        #region Constructor

        public TestModel(IUnityContainer container, IStopwatchService timerService, ILoggerFacade loggerService,
            IErrorHandlerService errorHandlerService, ISharedScaffoldingService sharedScaffoldingService,
            ISharedReportingService sharedReportingService) :
            base(container, timerService, loggerService, errorHandlerService, sharedScaffoldingService, sharedReportingService)
        {
            // Initialize collections
            this.Collection = new ObservableCollection<Test>();
            this.Child = new ObservableCollection<Sample>();
            this.GrandChild = new ObservableCollection<Animal>();

            loggerService.Log("Test Model Initialized", Category.Debug, Priority.None);
        }
        #endregion Constructor

        #region Events Handler
        private void Tests_CollectionChanging(object sender, ModelModuleProject.CommonModel.MVVM.
            NotifyCollectionChangingEventArgs<Test> e)
        {
        }
        #endregion Events Handler

        #region Helper Methods

        private static IQueryable<Test> GenericQueryAll(DbContext ctx)
        {
            // Deeper paths such as Sample.Animal.Mom.Dad.Sex are listed explicitly, and the final
            // Select form loads SampleStatus for every sample of the animal, not only the test's
            // own sample.
            return ctx.Set<Test>()
                .Include(t => t.ChipType)
                .Include(t => t.Sample)
                .Include(t => t.Sample.IzolatQuantity)
                .Include(t => t.Sample.Quantity)
                .Include(t => t.Sample.SampleStatus)
                .Include(t => t.Sample.SampleType)
                .Include(t => t.Sample.Animal)
                .Include(t => t.Sample.Animal.Breeder)
                .Include(t => t.Sample.Animal.Dad)
                .Include(t => t.Sample.Animal.Dad.Sex)
                .Include(t => t.Sample.Animal.Mom)
                .Include(t => t.Sample.Animal.Mom.Sex)
                .Include(t => t.Sample.Animal.Mom.Dad)
                .Include(t => t.Sample.Animal.Mom.Dad.Sex)
                .Include(t => t.Sample.Animal.Race)
                .Include(t => t.Sample.Animal.Sex)
                .Include(t => t.Sample.Animal.Samples)
                .Include(t => t.Sample.Animal.Samples
                    .Select(s => s.SampleStatus));
        }

        public List<Test> QueryAll(DbContext ctx)
        {
            return GenericQueryAll(ctx)
                .ToList();
        }

        public Test QueryFirst(System.Data.Entity.DbContext ctx, string testId)
        {
            // The filter is added after the includes, so only the matching row and its graph are
            // loaded; the result is null when no TestId matches.
            return GenericQueryAll(ctx)
                .FirstOrDefault(a => a.TestId == testId);
        }

        public int? NextTestNr()
        {
            if (Collection == null)
                return 1;
            else if (Collection.Count == 0) 
                return 1;
            // Example: TestIds "T7" and "T12" give 7 and 12, so the result is 13; a remainder that
            // is not an integer makes Int32.Parse throw.
            return Collection
                .Select(test => Int32.Parse(test.TestId.Substring(1, test.TestId.Length - 1)))
                .Max() + 1;
        }
        public int? NextTestNr2()
        {
            // Reads from the database instead of Collection, so tests not yet loaded still count;
            // the context is disposed when the block ends.
            using (ModelModuleProject.ClisModel.ClisCtx clisModelCtx = new ModelModuleProject.ClisModel.ClisCtx())
            {
                if (clisModelCtx.Tests == null)
                    return 1;
                if (clisModelCtx.Tests.Count() == 0)
                    return 1;
                // Only the substring is projected in the query; the integer parse happens in
                // memory after ToList.
                var nrList = clisModelCtx
                    .Tests
                    .Select(test => test.TestId.Substring(1, test.TestId.Length - 1)).ToList();
                return nrList.Select(nr => Int32.Parse(nr)).Max() + 1;
            }
        }
        private void CalculateMean()
        {
            // Null CallRate values are skipped; if none remain, Average yields null and the mean
            // falls back to 0.
            meanCallRate = Collection.Select(m => m.CallRate).Average() ?? default(double);
        }
        #endregion Helper Methods
    }
}
