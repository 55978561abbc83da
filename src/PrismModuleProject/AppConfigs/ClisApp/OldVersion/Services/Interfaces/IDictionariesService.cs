/*
 * Holds the settable lookup lists used by dialogs and filters, such as races, sexes and breeders.
 * LoadDictionaries is asynchronous, so awaiting it before reading the lists ensures its work has
 * finished.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IDictionariesService
    {
        List<Race> Races { get; set; }

        List<Sex> Sexes { get; set; }

        List<Breeder> Breeders { get; set; }

        List<SampleType> SampleTypes { get; set; }

        List<Quantity> Quantities { get; set; }

        List<SampleStatus> SampleStatus { get; set; }

        List<ChipType> ChipTypes { get; set; }

        Task LoadDictionaries();
    }
}
