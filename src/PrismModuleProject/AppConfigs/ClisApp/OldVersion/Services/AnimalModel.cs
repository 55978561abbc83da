/*
 * Loads Animal entities through an Entity Framework DbContext, with their breeder, parents, race,
 * sex, samples and tests eagerly included, and keeps the results alongside observable sample and
 * test collections for binding. QueryAll, QueryAllAsync and QueryFirst all build on
 * GenericQueryAll, so every animal they return carries the same related data. QueryParents loads a
 * lighter set with only Dad and Mom, inside the scaffolding service's timed try/catch wrapper
 * using a new ClisCtx. The breeder action walks Collection and reports how many animals got a
 * breeder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel.MVVM;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Logging;
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class AnimalModel : SharedModel<Animal>, IAnimalModelService
    {
        public async Task<List<Animal>> QueryAllAsync(DbContext ctx)
        {
            // The query runs only when ToListAsync is awaited, so the caller must keep ctx alive
            // until then.
            return await GenericQueryAll(ctx).ToListAsync();
        }
        private ObservableCollection<Sample> samples;
        /// <summary>
        /// Passes the name "Child" so change notification fires when the whole collection instance
        /// is replaced.
        /// </summary>
        public ObservableCollection<Sample> Child
        {
            get { return samples; }
            set { SetProperty(ref samples, value, "Child"); }
        }
        private ObservableCollection<Test> tests;
        public ObservableCollection<Test> GrandChild
        {
            get { return tests; }
            set { SetProperty(ref tests, value, "GrandChild"); }
        }
        private List<Animal> byn;
        /// <summary>
        /// Has no change notification, unlike Child and GrandChild, and is filled by QueryParents.
        /// </summary>
        public List<Animal> Parents { get => byn; set => byn = value; }

        public AnimalModel(IUnityContainer container, IStopwatchService timerService, ILoggerFacade loggerService, IErrorHandlerService errorHandlerService,
            ISharedScaffoldingService sharedScaffoldingService, ISharedReportingService sharedReportingService)
            : base(container, timerService, loggerService, errorHandlerService, sharedScaffoldingService, sharedReportingService)
        {
            // All three collections start empty, so consumers see no null before the first query.
            Collection = new ObservableCollection<Animal>();
            Child = new ObservableCollection<Sample>();
            GrandChild = new ObservableCollection<Test>();
            // The logger can be null because the parameterless constructor passes null for every
            // dependency.
            loggerService?.Log("Animal Model Initialized", Category.Debug, Priority.None);
        }

        public AnimalModel() : this(null, null, null, null, null, null) { }

        private void Animals_CollectionChanging(object sender, NotifyCollectionChangingEventArgs<Animal> e) { }

        protected IQueryable<Animal> GenericQueryAll(DbContext ctx)
        {
            // Collection navigations use Select to include nested members, and the string path
            // reaches ChipType through both Samples and Tests. Without these includes, the related
            // data would not be in the loaded graph once ctx is disposed.
            return ctx.Set<Animal>()
                      .Include(a => a.Breeder)
                      .Include(a => a.Dad)
                      .Include(a => a.Dad.Sex)
                      .Include(a => a.Mom)
                      .Include(a => a.Mom.Sex)
                      .Include(a => a.Mom.Dad)
                      .Include(a => a.Mom.Dad.Sex)
                      .Include(a => a.Race)
                      .Include(a => a.Sex)
                      .Include(a => a.Samples)
                      .Include(a => a.Samples.Select(b => b.Animal))
                      .Include(a => a.Samples.Select(b => b.Quantity))
                      .Include(a => a.Samples.Select(b => b.IzolatQuantity))
                      .Include(a => a.Samples.Select(b => b.SampleStatus))
                      .Include(a => a.Samples.Select(b => b.SampleType))
                      .Include(a => a.Samples.Select(b => b.Tests))
                      .Include("Samples.Tests.ChipType")
                      ;
        }

        protected IQueryable<Animal> GenericQueryParents(DbContext ctx)
        {
            // Loads only one level of parents, without their Sex or any other navigation.
            return ctx.Set<Animal>().Include(a => a.Dad).Include(a => a.Mom)
                ;
        }

        protected Breeder QueryBreeder(System.Data.Entity.DbContext ctx, string animalIdStr)
        {
            return null;
        }

        public List<Animal> QueryAll(DbContext ctx)
        {
            return GenericQueryAll(ctx).ToList();
        }

        public Animal QueryFirst(DbContext ctx, string idStr)
        {
            // Returns null when no animal's IdStr equals idStr, and the filter runs on the fully
            // included query.
            return GenericQueryAll(ctx).FirstOrDefault(a => a.IdStr == idStr);
        }

        public void QueryParents()
        {
            // Each call opens its own ClisCtx, and the text names the operation for the wrapper's
            // timing and logging.
            sharedScaffoldingService.TryCatch_Timer_DbCtx(errorHandlerService, timerService, loggerService, new ClisCtx(), delegate (DbContext ctx)
            {
                Parents = new List<Animal>();
                Parents = GenericQueryParents(ctx).ToList();
            }, "all parents from db");

        }
        
        public void QueryCSNPBreeders()
        {
        }
        private Action<DbContext> QueryCSNPBreedersAction()
        {
            // Returns the work as an Action over the context, the delegate shape that
            // TryCatch_Timer_DbCtx accepts.
            return delegate (DbContext ctx)
            {
                int updatedCounter = 0;
                foreach (Animal animal in Collection)
                {
                    // Only animals with no breeder are looked up. For example, with 5 animals, 2
                    // missing a breeder and 1 found, the reported count is 1.
                    if (animal.Breeder == null)
                    {
                        var obj = QueryBreeder(ctx, animal.IdStr);
                        if (obj != null)
                        {
                            updatedCounter++;
                            Reporting.Report(MessageType.MappedAs, animal, animal.Breeder, obj.Name);
                        }
                    }
                }
                // Reports the total once, after the loop, as a count message.
                sharedReportingService.Report(ModelModuleProject.CommonModel.SharedMessageType.Count, updatedCounter, " update breeder from CSNP");
            };
        }
    }
}
