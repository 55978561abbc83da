using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using VELRATOR.ModelModuleProject.CommonModel.MVVM;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Logging;
using Unity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    /// <summary>
    /// Handles business data of this assembly.
    /// </summary>
    public class SampleModel : SharedModel<Sample>, ISampleModelService
    {
        #region Properties
        // Extended parent level properties
        /// <summary>
        /// Animals.
        /// </summary>
        private ObservableCollection<Animal> animals;
        /// <summary>
        /// Child object list.
        /// </summary>
        private ObservableCollection<Test> tests;

        private double meanDNAC;

        /// <summary>
        /// Gets or sets <see cref="animals"/>.
        /// </summary>
        public ObservableCollection<Animal> GrandChild
        {
            get { return animals; }
            // SetProperty raises notification under the property name, so bindings to GrandChild
            // refresh when the collection is replaced.
            set { SetProperty(ref animals, value, nameof(GrandChild)); }
        }
        /// <summary>
        /// Gets or sets <see cref="tests"/>.
        /// </summary>
        public ObservableCollection<Test> Child
        {
            get { return tests; }
            set { SetProperty(ref tests, value, nameof(Child)); }
        }

        public double MeanDNAC
        {
            get { return meanDNAC; }
            // Unlike GrandChild and Child, this setter raises no change notification, so bindings
            // are not refreshed when it is set.
            set { meanDNAC = value; }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SampleModel"/> class.
        /// </summary>
        /// <param name="container"><see cref="IUnityContainer"/> instance to use.</param>
        /// <param name="timerService"><see cref="IStopwatchService"/> instance to use.</param>
        /// <param name="loggerService"><see cref="ILoggerFacade"/> instance to use.</param>
        public SampleModel(IUnityContainer container,
            IStopwatchService timerService,
            ILoggerFacade loggerService,
            IErrorHandlerService errorHandlerService,
            ISharedScaffoldingService sharedScaffoldingService,
            ISharedReportingService sharedReportingService)
            : base(container, timerService, loggerService, errorHandlerService, sharedScaffoldingService, sharedReportingService)
        {
            // Extended models
            Collection = new ObservableCollection<Sample>();

            // Assigned through the properties so neither collection is null after construction.
            GrandChild = new ObservableCollection<Animal>();
            Child = new ObservableCollection<Test>();

            // The parameterless constructor passes a null logger, so logging is skipped in that
            // case.
            if (loggerService != null)
                loggerService.Log("Sample Model Initialized", Category.Debug, Priority.None);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SampleModel"/> class.
        /// </summary>
        public SampleModel()
            : this(null, null, null, null, null, null) // should be sufficient for debugging
        { }
        #endregion Constructors

        #region Interface Methods

        private void Samples_CollectionChanging(object sender, NotifyCollectionChangingEventArgs<Sample> e)
        {
        }

        /// <summary>
        /// Retrieves querable database query regarding the current instance.
        /// </summary>
        /// <param name="ctx"><see cref="DbContext"/> instance to use.</param>
        /// <returns></returns>
        protected IQueryable<Sample> GenericQueryAll(DbContext ctx)
        {
            // Define query base
            IQueryable<Sample> query = ctx.Set<Sample>()
                    .Include(b => b.Animal)                     // Get Animal
                    .Include(b => b.Animal.Dad)                 // Get Animal.Dad
                    .Include(b => b.Animal.Dad.Sex)             // Get Animal.Dad.Sex
                    .Include(b => b.Animal.Mom)                 // Get Animal.Mom
                    .Include(b => b.Animal.Mom.Sex)             // Get Animal.Mom.Sex
                    .Include(b => b.Animal.Mom.Dad)             // Get Animal.Mom.Dad
                    .Include(b => b.Animal.Mom.Dad.Sex)         // Get Animal.Mom.Dad.Sex                    
                    .Include(b => b.Animal.Sex)                 // Get Animal.Sex
                    .Include(b => b.Animal.Race)                // Get Animal.Race
                    .Include(b => b.Animal.Breeder)             // Get Animal.Breeder
                    .Include(b => b.Animal.Samples)             // Get Animal.Samples
                    .Include(b => b.Animal.Samples.Select(s => s.SampleStatus))     // Get Animal.Samples.SampleStatus
                    .Include(b => b.Animal.Samples.Select(s => s.Tests))    // Get Animal.Samples.Tests
                    .Include(b => b.IzolatQuantity)             // Get now used IzolatQuantity
                    .Include(b => b.Quantity)                   // Get now used Quantity
                    .Include(b => b.SampleStatus)               // Get All sample status for this sample
                    .Include(b => b.SampleType)                 // Get All sample types for this sample
                    .Include(b => b.Tests)                      // Get All tests related to this sample
                    .Include(b => b.Tests.Select(c => c.ChipType))  // Get related chip type
                    .Include(b => b.Tests.Select(c => c.Sample)) // Get related test samples
                 ;

            // Return built query
            return query;
        }

        /// <summary>
        /// Retrieves lookup list of current instance object.
        /// </summary>
        /// <param name="ctx"><see cref="DbContext"/> instance to use.</param>
        /// <returns></returns>
        public List<Sample> QueryAll(DbContext ctx)
        {
            // ToList runs the query at once, while the context is still open.
            return GenericQueryAll(ctx).ToList();
        }

        /// <summary>
        /// Retrieves first sample with spesific LabNr.
        /// </summary>
        /// <param name="ctx"><see cref="DbContext"/> instance to use.</param>
        /// <param name="LabNr">Lab number to search.</param>
        /// <returns></returns>
        public Sample QueryFirst(DbContext ctx, string LabNr)
        {
            // The comparison runs in the database, so its collation decides case sensitivity.
            // Returns null when no sample has this LabNr.
            return GenericQueryAll(ctx).FirstOrDefault(s => s.LabNr == LabNr);
        }

        /// <summary>
        /// Retrieves lookup list of current instance object.
        /// </summary>
        /// <param name="ctx"><see cref="DbContext"/> instance to use.</param>
        /// <returns></returns>
        public async Task<List<Sample>> QueryAllAsync(DbContext ctx)
        {
            // The context must not start another operation until this await completes, because EF
            // does not allow concurrent operations on one context.
            return await GenericQueryAll(ctx).ToListAsync();
        }

        /// <summary>
        /// Gets next LabNr for TestSample.
        /// </summary>
        /// <returns></returns>
        public int? NextLabNr()
        {
            // Temporary
            if (Collection == null) return 1;
            // Max over an empty sequence of int throws, so an empty collection is answered with 1
            // here.
            if (Collection.Count == 0)
            {
                return 1;
            }
            else
            {
                // Every LabNr must be non-null, at least three characters long, and all digits
                // after the third character, or this throws. For example, "XYZ0042" yields 42.
                int? maxLabNr = Collection.Max(
                    sample => int.Parse(sample.LabNr.Substring(3, sample.LabNr.Length - 3)));
                // Only the number is returned. With "XYZ0042" as the highest LabNr, the result is
                // 43, without the prefix or leading zeros.
                return maxLabNr + 1;
            }
        }
        /// <summary>
        /// Gets next LabNr for TestSample.
        /// </summary>
        /// <returns></returns>
        public int? NextLabNr2()
        {
            // Temporary
            using (var ctx = new ClisCtx())
            {
                if (ctx.Samples == null) return 1;
                // Count runs as its own query before the numbers are loaded. An empty table
                // returns 1 because Max would throw on an empty list.
                if (ctx.Samples.Count() == 0)
                {
                    return 1;
                }
                else
                {
                    // Only the substring is taken in the query, which SQL can run; int.Parse
                    // cannot be translated by LINQ to Entities, so the numbers are parsed in
                    // memory after ToList.
                    var nrs = ctx.Samples.Select(sample => sample.LabNr.Substring(3, sample.LabNr.Length - 3)).ToList();
                    int? maxLabNr = nrs.Select(nr => int.Parse(nr)).Max();
                    return maxLabNr + 1;
                }
            }
        }
        #endregion Interface Methods

        #region Base Methods
        #endregion Base Methods

        #region Methods & Functions
        private void CalculateMeanDNA()
        {
            // Averages every sample currently in Collection, not the database.
            double? calc = this.Collection.Select(m => m.DNAConcentration).Average();
            // A null average is stored as 0. Writing the field directly raises no change
            // notification.
            meanDNAC = calc.GetValueOrDefault();
        }
        #endregion Methods & Functions
    }
}
