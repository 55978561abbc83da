/*
 * Animal grid filter settings, one property per searchable field, built on IFilterService's
 * CollectionView and Filter predicate. Most fields are strings; breeder, race and sex use the
 * Breeder, Race and Sex types that IDictionariesService lists.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Unity;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IAnimalFilterService : IFilterService
    {
        /// <summary>
        /// BirthDate sits beside BirthDateFrom and BirthDateTo, so both a single date and a range
        /// can be set as text.
        /// </summary>
        string BirthDate { get; set; }

        string BirthDateFrom { get; set; }

        string BirthDateTo { get; set; }

        string BloodTypeFilter { get; set; }

        Breeder BreederFilter { get; set; }

        string DadIdFilter { get; set; }

        string DadNameFilter { get; set; }

        string EmbriotransferFilter { get; set; }

        string IdFilter { get; set; }

        string MomIdFilter { get; set; }

        string MomNameFilter { get; set; }

        string MomsDadIdFilter { get; set; }

        string MomsDadNameFilter { get; set; }

        string NameFilter { get; set; }

        string NoteFilter { get; set; }

        string OriginFilter { get; set; }

        Race RaceFilter { get; set; }

        Sex SexFilter { get; set; }

        string TwinFilter { get; set; }
    }
}
