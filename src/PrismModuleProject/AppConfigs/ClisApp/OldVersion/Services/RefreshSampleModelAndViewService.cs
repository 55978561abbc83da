using System.ComponentModel;
using System.Threading.Tasks;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    using ServicesModuleProject.Interfaces;

    /// <summary>
    /// Sample-level refresh service: on top of the base refresh it recalculates the mean DNA
    /// concentration.
    /// </summary>
    public class RefreshSampleModelAndViewService : RefreshService<Sample, Test, Animal>, IRefreshService // this will be set object and not a dynamic type (for each set in the bootstrap this values (the sets) would have to be register in the containerRegisterations "application wide"
    {
        /// <summary>
        /// The constructor will be injected with the services needed to operate
        /// </summary>
        public RefreshSampleModelAndViewService(ISelectionGenericNonGenericBridge selectionService, IGenericModelService<Sample,Test,Animal> modelService, ISharedScaffoldingService scaffoldingService, IFilterService animalFilter, IFilterService sampleFilter, IFilterService testFilter) : base(selectionService, modelService, scaffoldingService, animalFilter, sampleFilter, testFilter)
        {
            // The sample filter refresh replaces the base class's default.
            RefreshFilters = RefreshSampleFilters;
        }

        /// <summary>
        /// Hides the base method with new, so the mean is recalculated only when the call goes
        /// through this type.
        /// </summary>
        public new async Task RefreshView(ICollectionView animalView, ICollectionView sampleView, ICollectionView testView)
        {
          await base.RefreshView(animalView, sampleView, testView);

          // The cast assumes the injected model service also implements ISampleModelService;
          // otherwise it throws InvalidCastException.
          var concreteModelService = (ISampleModelService)modelService;
          // The mean covers all samples in the collection, not only those the filtered view shows,
          // and is worked out after the views have refreshed.
          concreteModelService.MeanDNAC = Tool.CalcMean(modelService.Collection, (s) => s.DNAConcentration);
        }
    }
}
