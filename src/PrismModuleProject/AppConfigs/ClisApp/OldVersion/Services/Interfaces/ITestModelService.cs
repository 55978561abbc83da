using VELRATOR.ModelModuleProject.ClisModel;


namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    // IGenericParentModelService<Test> - because I use ISelectionService and ISelectionGenericNonGenericBridge in GenericModelService
    // I could also implement this logic in each derived class (AnimalModelService, SampleModelService, TestModelService)
    public interface ITestModelService : IGenericModelService<Test, Sample, Animal>, IGenericParentModelService<Test>, ISharedModelService<Test>
    {
        /// <summary>
        /// Nullable, so callers must handle a null test number.
        /// </summary>
        int? NextTestNr();

        int? NextTestNr2();

        /// <summary>
        /// Read-only here, unlike MeanDNAC on the sample service.
        /// </summary>
        double MeanCallRate { get; }

    }

}
