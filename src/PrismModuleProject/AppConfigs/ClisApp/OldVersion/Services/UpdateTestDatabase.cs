/*
 * Applies incoming test data to the database. A step-3 update copies the edited values, stamps the
 * current time and recalculates status. A new test gets its sample key resolved from the context,
 * its chip type swapped for the stored row of that name and its status recalculated. Its Sample
 * reference is then cleared.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class UpdateTestDatabase : UpdateDatabaseServiceAbstract<Test>
    {


        
        public void UpdateTestInDbStep3(Test recordInDb, Test record, DbContext ctx)
        {
            recordInDb.EditOnStep3(record);
            // The date is the local time of this update, not a value copied from the incoming
            // record.
            recordInDb.Date = DateTime.Now;
            ChangeStatus(recordInDb);
        }

        



        public UpdateTestDatabase(IUnityContainer container, IStatusService statusService,
            
            
            ISharedScaffoldingService sharedScaffoldingService,
            ISharedReportingService sharedReportingService)
            : base(container, statusService, sharedScaffoldingService, sharedReportingService)
        {
           
        }

       


        public void NewTestRecord(Test record, DbContext ctx)
        {

            record.IdString();
            // Throws NullReferenceException when no stored sample matches the predicate.
            record.SampleId = ctx.Set<Sample>().FirstOrDefault(record.Sample.IdStringPredicate()).Id;
            NewTestDictionariesInDb(record, ctx);
            // Cleared only after NewTestDictionariesInDb, so the status calculation there still
            // sees the linked sample. After this the link rests on SampleId alone.
            record.Sample = null;
            
        }

        void NewTestDictionariesInDb(Test test, DbContext ctx)
        {
            if (test == null) return;


            // Swaps in the context's chip type with the same Name. If none exists, the chip type
            // becomes null.
            if (test.ChipType != null) test.ChipType = ctx.Set<ChipType>().FirstOrDefault(s => s.Name == test.ChipType.Name);
           

            ChangeStatus(test);
        }

       
    }
}
