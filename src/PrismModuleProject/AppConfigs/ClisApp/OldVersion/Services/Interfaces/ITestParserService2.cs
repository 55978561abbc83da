/*
 * A second contract offering the same chip type parse over the shared parsing.
 */
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ITestParserService2 : ISharedParserService
    {
        ChipType ParseChipType(string input);

    }
}
