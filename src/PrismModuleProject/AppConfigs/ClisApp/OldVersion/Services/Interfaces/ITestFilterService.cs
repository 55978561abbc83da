/*
 * Test criteria for the shared match contract: a chip type enum plus text criteria for ids,
 * Sentrix values, plate, well, note and validation.
 */
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ITestFilterService :IFilterService
    {
        ChipType ChipType { get; set; }

        string CallRate { get; set; }

        string CallRateMax { get; set; }

        string CallRateMin { get; set; }

        string Plate { get; set; }


        string Send { get; set; }

        string SentrixId { get; set; }

        string SentrixPos { get; set; }

        /// <summary>
        /// Test date bounds use From and To, while call rate uses Min and Max next to its exact
        /// value.
        /// </summary>
        string TestDate { get; set; }

        string TestDateFrom { get; set; }

        string TestDateTo { get; set; }

        string TestId { get; set; }

        string TNote { get; set; }


        string Validation { get; set; }

        string Well { get; set; }
    }
}
