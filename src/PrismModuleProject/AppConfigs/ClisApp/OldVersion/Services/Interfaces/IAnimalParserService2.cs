/*
 * Declares the same three parse members as IAnimalParserService under a distinct type, turning
 * input strings into Race, Sex and Breeder.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using Unity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IAnimalParserService2 : ISharedParserService
    {
        Race ParseRace(string input);

        Sex ParseSex(string input);

        Breeder ParseBreeder(string input);
    }
}
