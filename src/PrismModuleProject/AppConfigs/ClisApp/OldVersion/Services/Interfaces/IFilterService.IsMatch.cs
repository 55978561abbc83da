/*
 * Declares one match check per record kind, for tests, animals and samples.
 */
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public partial interface IFilterService
    {
        bool IsMatch(Test cand);
        bool IsMatch(Animal cand);
        bool IsMatch(Sample cand);
    }
}
