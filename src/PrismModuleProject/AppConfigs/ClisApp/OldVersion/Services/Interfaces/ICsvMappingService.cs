/*
 * Maps the columns of a CSV file onto animal, sample and test fields, one entity type at a time,
 * and exposes the imported data through ImportFile. Observable column lists let a WPF view bind
 * the file's columns and those already assigned.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ICsvMappingService
    {
        void InitializeMapping(int step, string newName);

        Dictionary<string, string> Mapping { get; }

        string[] AnimalColumns { get; }

        string[] SampleColumns { get; }

        string[] TestColumns { get; }

        string FilePath { get; set; }

        string Delimiter { get; set; }

        ObservableCollection<string> FileColumns { get; set; }

        ObservableCollection<string> AssignedFileColumns { get; set; }

        ObservableCollection<int> AssignedFileColumnsNr { get; set; }

        void InitializeAnimalMapping();

        void InitializeSampleMapping();

        void InitializeTestMapping();

        void MapAnimal();

        void MapSample();

        void MapTest();

        void ResetMapping();

        /// <summary>
        /// Takes the same step and name arguments as InitializeMapping.
        /// </summary>
        void SaveMapping(int step, string name);

        ILabTypesFileDataService ImportFile { get; }
    }
}
