/*
 * Applies incoming sample data to the database for each wizard step. Step 2 copies isolation
 * fields, reports a mismatched sample type and recalculates status. Step 3 only recalculates
 * status. New records get their animal key resolved from the context. Their dictionary entries are
 * swapped for the context's rows with the same name, and their navigation properties are cleared
 * before saving.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class UpdateSampleDatabase : UpdateDatabaseServiceAbstract<Sample>
    {
        
        public void UpdateSampleInDbStep2(Sample recordInDb, Sample record, DbContext ctx)
        {
            UpdateSampleFieldsInDbStep2(recordInDb, record);
            // Reports the conflict but keeps the stored sample type.
            RaportSampleTypeConflict(recordInDb, record);
            ChangeStatus(recordInDb);
        }

        public void UpdateSampleInDbStep3(Sample recordInDb, Sample record, DbContext ctx)
        {
            ChangeStatus(recordInDb);
        }


        void UpdateSampleFieldsInDbStep2(Sample recordInDb, Sample record)
        {
            recordInDb.IsolationDate = record.IsolationDate;
            recordInDb.DNAConcentration = record.DNAConcentration;
            recordInDb.nr260280 = record.nr260280;
            recordInDb.IsIzolatOk = record.IsIzolatOk;
        }

        /// <summary>
        /// Silent when either side has no type. A differing name is reported under NotFoundInDB
        /// with the incoming type.
        /// </summary>
        void RaportSampleTypeConflict(Sample recordInDb, Sample record)
        {
            if (recordInDb.SampleType != null && record.SampleType != null)
            {
                if (recordInDb.SampleType.Name != record.SampleType.Name)
                {
                    Reporting.Report<SampleType>(MessageType.NotFoundInDB, record.SampleType);
                }
            }
        }

       







        public UpdateSampleDatabase(IUnityContainer container, IStatusService statusService,
             ISharedScaffoldingService sharedScaffoldingService,
            ISharedReportingService sharedReportingService)
            : base(container, statusService, sharedScaffoldingService, sharedReportingService)
        {
           
        }

        
		/// <summary>
		/// Same as NewSampleRecord0, but it first builds the record's id string.
		/// </summary>
		public void NewSampleRecord(Sample record, DbContext ctx)
		{

			record.IdString();
			// Throws NullReferenceException if no stored animal matches the predicate.
			record.AnimalId = ctx.Set<Animal>().FirstOrDefault( record.Animal.IdStringPredicate() ).Id;
			NewSampleDictionariesInDb(record, ctx);
			// Clearing Animal and Tests means adding the record does not also bring those objects
			// into the context. The animal link survives through AnimalId.
			record.Animal = null;
			record.Tests = null;
		}

        public void NewSampleRecord0(Sample record, DbContext ctx)
        {
            record.AnimalId = ctx.Set<Animal>().FirstOrDefault(record.Animal.IdStringPredicate()).Id;
            NewSampleDictionariesInDb(record, ctx);
            record.Animal = null;
            record.Tests = null;
        }
		void NewSampleDictionariesInDb(Sample sample, DbContext ctx)
		{
			if (sample == null) return;

			// Status is recalculated before the dictionary lookups below run.
			ChangeStatus(sample);
			
			// Each dictionary object is replaced by the context's row with the same Name. If no
			// row has that name, the property becomes null.
			if (sample.SampleStatus != null) sample.SampleStatus = ctx.Set<SampleStatus>().FirstOrDefault(s => s.Name == sample.SampleStatus.Name);
			if (sample.SampleType != null) sample.SampleType = ctx.Set<SampleType>().FirstOrDefault(s => s.Name == sample.SampleType.Name);
			if (sample.Quantity != null) sample.Quantity = ctx.Set<Quantity>().FirstOrDefault(s => s.Name == sample.Quantity.Name);
			if (sample.IzolatQuantity != null) sample.IzolatQuantity = ctx.Set<Quantity>().FirstOrDefault(s => s.Name == sample.IzolatQuantity.Name);
		}

		
    }
}
