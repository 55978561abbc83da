/*
 * Provides header arrays for animals, samples and tests.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IHeaderService
    {
        string[] Animal { get; }

        string[] Sample { get; }

        string[] Test { get; }
    }
}
