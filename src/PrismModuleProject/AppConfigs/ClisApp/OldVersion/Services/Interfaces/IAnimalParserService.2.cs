/*
 * Input-string parser over ISharedParserService whose ParseRace, ParseSex and ParseBreeder return
 * the caller-chosen generic types R, S and B.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using Unity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IAnimalParserService<R, S, B> : ISharedParserService
    {
        R ParseRace(string input);

        S ParseSex(string input);

        B ParseBreeder(string input);
    }
}
