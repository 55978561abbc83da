/*
 * Provides the refresh service for the sample-tracking views, set up for tests. It hands its
 * selection, model, scaffolding and three filter services straight to the generic RefreshService
 * base. It then picks the base's test filter refresh as its filter step.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;

using System.ComponentModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class RefreshTestModelAndViewService : RefreshService<Test, Sample, Animal>
        , IRefreshService
    {
        public RefreshTestModelAndViewService(ISelectionGenericNonGenericBridge selectionService,
            IGenericModelService<Test, Sample, Animal> modelService,
            ISharedScaffoldingService scaffoldingService,
            IFilterService animalFilter,
            IFilterService sampleFilter,
            IFilterService testFilter):
            base(selectionService, modelService, scaffoldingService, animalFilter, sampleFilter, testFilter) {
            // Points the RefreshFilters hook at RefreshTestFilters, so later refreshes through the
            // base reapply the test filters.
            RefreshFilters = RefreshTestFilters;
        }

        /// <summary>
        /// Public pass-through to the base RefreshView; the views go in animal, sample, test order.
        /// </summary>
        public async System.Threading.Tasks.Task RefreshView(ICollectionView animalView, ICollectionView sampleView, ICollectionView testView) {
            await base.RefreshView(animalView, sampleView, testView);
        }
    }
}
