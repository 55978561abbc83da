/*
 * Resolves a chip type name with the same exact Name match as TestParserService, but reads the
 * static Test.ChipTypesDb list, so it needs no constructor dependencies.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class TestParserService2 : SharedParserService, ITestParserService2
    {
        public TestParserService2()
        {
        }

        public ChipType ParseChipType(string input)
        {
            return Test.ChipTypesDb.FirstOrDefault(t => t.Name == input);
        }
    }
}
