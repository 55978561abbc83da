/*
 * Parses input strings into Race, Sex and Breeder objects over ISharedParserService; the generic
 * parser's members with these types fixed.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using Unity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IAnimalParserService : ISharedParserService
    {
        Race ParseRace(string input);

        Sex ParseSex(string input);

        Breeder ParseBreeder(string input);
    }
}
