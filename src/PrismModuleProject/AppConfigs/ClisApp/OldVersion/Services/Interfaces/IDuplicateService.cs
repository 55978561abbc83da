/*
 * Finds duplicates between imported and stored records and resolves them. Await SelectDuplicates
 * before ResolveDuplicates or reading the lists. Observable collections of duplicate wrappers feed
 * the view, while the List properties give plain Animal, Sample and Test records, with modified
 * animals split into all and to-save.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using Unity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IDuplicateService
    {
        Task SelectDuplicates();

        void ResolveDuplicates();

        ObservableCollection<AnimalDuplicate> AnimalDuplicates { get; set; }

        ObservableCollection<SampleDuplicate> SampleDuplicates { get; set; }

        ObservableCollection<TestDuplicate> TestDuplicates { get; set; }

        ObservableCollection<ModifiedAnimalDuplicate> ModifiedAnimalDuplicates { get; set; }

        List<Animal> AnimalDuplicatesList { get; }

        List<Sample> SampleDuplicatesList { get; }

        List<Test> TestDuplicatesList { get; }

        List<Animal> ModifiedAnimalDuplicatesList { get; }

        List<Animal> ModifiedAnimalDuplicatesToSaveList { get; }
    }
}
