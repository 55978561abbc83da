/*
 * Turns raw text into sample type, quantity and status values, on top of the shared date, bool,
 * number and enum parsing.
 */
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ISampleParserService : ISharedParserService
    {
        SampleType ParseSampleType(string input);

        Quantity ParseQuantity(string input);

        SampleStatus ParseStatus(string input);


    }
}
