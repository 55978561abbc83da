/*
 * Keeps one CSV column mapping in memory, picked by step and name from the mapping service, and
 * moves its column numbers between the base class column collections and that record.
 * InitializeMapping must run first, since mappingData starts as null and every other method reads
 * it. The Initialize*Mapping methods push the stored animal, sample or test numbers into the
 * matching column collections. The Map* methods rebuild those entries from the current headers,
 * and SaveMapping stamps step and name and passes the record to the mapping service.
 */
using System.Linq;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ServicesModuleProject.Serialization;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class CsvMappingService : CsvMappingServiceAbstract, ICsvMappingService
    {
        private MappingCsv          mappingData;
        private IMappingService     mappingService;
        private IErrorHandlerService errorHandler;

        public CsvMappingService(
            ILabTypesFileDataService      importFile,
            IHeaderService                headersService,
            ISerializationService         serializationService,
            IMappingService               mappingService,
            IErrorHandlerService          errorHandler,
            ISharedScaffoldingService     sharedScaffoldingService,
            ISharedReportingService       sharedReportingService) :
            base(importFile, headersService, serializationService, errorHandler, sharedScaffoldingService, sharedReportingService)
        {
            this.mappingService = mappingService;
            this.errorHandler   = errorHandler;
        }

        public void InitializeMapping(int step, string name)
        {
            // A blank or whitespace name skips the lookup and starts from an empty mapping.
            if (string.IsNullOrWhiteSpace(name))
            {
                mappingData  = new MappingCsv();
                return;
            }

            // Both branches take the first mapping whose Step equals step and whose Name equals
            // name, e.g. step 2 with "Default" picks the first step-2 mapping named "Default"; no
            // match yields an empty MappingCsv.
            mappingData = name == "Default" ?
            mappingService.CsvMappings.Where(m => m.Step == step).Where(m => m.Name == "Default").FirstOrDefault() ?? new MappingCsv() :
            mappingService.CsvMappings.Where(m => m.Step == step).Where(m => m.Name == name).FirstOrDefault()     ?? new MappingCsv();
        }

        public void InitializeAnimalMapping()
        {
            InitializeMappingNr(mappingData.AnimalFile, AnimalColumns);
        }

        public void InitializeSampleMapping()
        {
            InitializeMappingNr(mappingData.SampleFile, SampleColumns);
        }

        public void InitializeTestMapping()
        {
            InitializeMappingNr(mappingData.TestFile, TestColumns);
        }

        public void MapAnimal()
        {
            // The rebuilt animal entry only stays in memory until SaveMapping is called.
            mappingData.AnimalFile = AssignMappingNr(headersService.Animal);
        }

        public void MapSample()
        {
            mappingData.SampleFile = AssignMappingNr(headersService.Sample);
        }

        public void MapTest()
        {
            mappingData.TestFile = AssignMappingNr(headersService.Test);
        }

        public void SaveMapping(int step, string name)
        {
            // Step and name are written onto the record before saving, so it carries the same keys
            // InitializeMapping searches by.
            mappingData.Step = step;
            mappingData.Name = name;

            mappingService.SaveMappingDataByName(mappingData);
        }
    }
}
