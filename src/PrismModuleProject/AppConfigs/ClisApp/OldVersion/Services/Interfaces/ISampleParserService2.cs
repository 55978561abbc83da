/*
 * A second sample parser contract, like the first but without status parsing.
 */
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ISampleParserService2 : ISharedParserService
    {
        SampleType ParseSampleType(string input);

        Quantity ParseQuantity(string input);


    }
}
