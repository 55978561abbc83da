/*
 * Computes the status of the test or sample passed in, and neither call returns a value.
 */
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IStatusService
    {
        void CalculateTestStatus(Test test);

        void CalculateSampleStatus(Sample sample);

    }
}
