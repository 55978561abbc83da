/*
 * Turns a chip type name into the ChipType held by the injected dictionaries service, using an
 * exact, case-sensitive Name comparison and returning the default value when no entry has that
 * name.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class TestParserService : SharedParserService , ITestParserService
    {
        private IDictionariesService dictionariesService;
        public TestParserService(IDictionariesService dictionariesService)
        {
            this.dictionariesService = dictionariesService;
        }

        public ChipType ParseChipType(string input)
        {
            return dictionariesService.ChipTypes.FirstOrDefault(t => t.Name == input);
        }
    }
}
