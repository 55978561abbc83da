/*
 * Keeps stored CSV mappings in an observable collection, with calls to reset a mapping's data and
 * save it by name.
 */
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using System.Collections.ObjectModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IMappingService 
    {
        ObservableCollection<MappingCsv> CsvMappings { get; set; }

        void ResetMappingData(MappingCsv mapping);

        void SaveMappingDataByName(MappingCsv mapping);
    }
}
