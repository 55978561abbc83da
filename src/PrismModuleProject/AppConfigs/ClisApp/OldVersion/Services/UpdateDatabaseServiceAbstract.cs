/*
 * Writes a list of records of type T to the database, inserting each one that is not yet stored
 * and updating each one that is. UpdateRecords runs the whole loop inside the shared scaffolding
 * call with a fresh ClisCtx. For each record, UpdateRecord looks it up by ReadIdStr and takes one
 * of two paths. On a match it runs the UpdateAction hook on the stored copy, then marks that copy
 * modified and saves it. On a miss it runs the NewAction hook, then adds and saves the record.
 * Derived classes supply both hooks, and they can recalculate sample or test status through
 * ChangeStatus.
 */
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject;
using VELRATOR.ServicesModuleProject.Interfaces;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public abstract class UpdateDatabaseServiceAbstract<T> : IUpdateDatabaseService where T : 
        class, ILabTypes<T>
    {

        #region Variables
        protected IUnityContainer            container         = null;
        protected ILoggerFacade              loggerService     = null;
        protected IErrorHandlerService       errorHandlerService = null;
        protected IStopwatchService          timerService      = null;
        protected IStatusService             statusService     = null;

        protected ISharedScaffoldingService sharedScaffoldingService;
        protected ISharedReportingService   sharedReportingService;
        #endregion


        #region Constructor
        public UpdateDatabaseServiceAbstract(
            IUnityContainer container,
            IStatusService statusService,
            ISharedScaffoldingService sharedScaffoldingService,
            ISharedReportingService sharedReportingService)
        {
            this.container = container;

            // These resolves need registrations for the logger, the model services and the error
            // handler in the container, or construction fails.
            loggerService         = container.Resolve<ILoggerFacade>();
            model                 = container.Resolve<IGenericParentModelService<T>>();
            animalModel           = container.Resolve<IGenericParentModelService<Animal>>();
            sampleModel           = container.Resolve<ISampleModelService>();
            testModel             = container.Resolve<ITestModelService>();
            errorHandlerService   = container.Resolve<IErrorHandlerService>();
            // The stopwatch is created here rather than resolved, so each service instance times
            // its work with its own instance.
            timerService          = new StopwatchService();

            this.statusService             = statusService;
            this.sharedScaffoldingService  = sharedScaffoldingService;
            this.sharedReportingService = sharedReportingService;
        }
        #endregion

        #region Properties
        protected IGenericParentModelService<T>       model            { get; set; }
        protected IGenericParentModelService<Animal>  animalModel      { get; set; }
        protected ISampleModelService                 sampleModel      { get; set; }
        protected ITestModelService                   testModel        { get; set; }
        #endregion

        #region Delegates
        /// <summary>
        /// Either hook may be left null; the matching step is then skipped and the record is saved
        /// unchanged.
        /// </summary>
        protected Action<T, DbContext>     NewAction                  { get; set; }
        protected Action<T, T, DbContext>  UpdateAction               { get; set; }
        #endregion


        #region Methods
        public virtual void UpdateRecords(object records, bool throwIfNotInDb = false)
        {
            // records must really be a List<T>; any other object fails this cast before the
            // database context is used.
            var  recordsList = (List<T>)records;
            sharedScaffoldingService.TryCatch_Timer_DbCtx(errorHandlerService, timerService, loggerService, new ClisCtx(), (ctx) =>
            {
                int num = 0;
                foreach (T record in recordsList)
                {
                    UpdateRecord(record, ctx, throwIfNotInDb);
                    num++;
                }
                // num is reported once, after the loop, so the count only arrives when every
                // record went through without throwing.
                sharedReportingService.Report(SharedMessageType.Count, num, "UpdateRecords");
            }, "UpdateRecords");            
        }

        protected void UpdateRecord(T recordToUpdate, DbContext ctx, bool throwIfNotInDb = false)
        {
            // A null result means no stored record shares this ReadIdStr, which sends the record
            // down the insert path.
            var recordInDb = model.QueryFirst(ctx, recordToUpdate.ReadIdStr);
            if (recordInDb != null) ModdiffyExisting(recordInDb, recordToUpdate, ctx);
            else
            {
                // With throwIfNotInDb set, ReportAndThrow is called before any insert is
                // attempted; otherwise a missing record is simply inserted.
                if (throwIfNotInDb) Reporting.ReportAndThrow(MessageType.NotFoundInDB, recordToUpdate);
                AddNewRecords(recordToUpdate, ctx);
            }
        }
        #endregion

        #region Helpers
        private void UpdateAndReport(T recordInDb, DbContext ctx)
        {
            // The whole entity is marked Modified, so it is written even when UpdateAction changed
            // nothing on it.
            ctx.Entry(recordInDb).State = EntityState.Modified;
            // DetectChanges scans every entity tracked by ctx, so edits UpdateAction made to other
            // tracked objects are also picked up.
            ctx.ChangeTracker.DetectChanges();
            Reporting.Report(MessageType.UpdatedInDb, recordInDb);
            ctx.SaveChanges();
        }
        protected void AddAndReport(T record, DbContext ctx)
        {
            ctx.Set<T>().Add(record);
            Reporting.Report(MessageType.NewInDb, record);
            // Each record is saved as soon as it is processed rather than in one batch at the end.
            ctx.SaveChanges();
        }

        private void AddNewRecords(T record, DbContext ctx)
        {
            NewAction?.Invoke(record, ctx);
            AddAndReport(record, ctx);
        }

        private void ModdiffyExisting(T recordInDb, T record, DbContext ctx)
        {
            UpdateAction?.Invoke(recordInDb, record, ctx);
            UpdateAndReport(recordInDb, ctx);
        }
        #endregion


        /// <summary>
        /// Both overloads let derived hooks recalculate status on a stored sample or test before it
        /// is saved.
        /// </summary>
        protected void ChangeStatus(Sample recordInDb)
        {
            statusService.CalculateSampleStatus(recordInDb);
        }

        protected void ChangeStatus(Test recordInDb)
        {
            statusService.CalculateTestStatus(recordInDb);
        }
    }
}
