/*
 * Resolves race, sex and breeder names against the static lists on Animal, so it needs no
 * constructor dependencies.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    /// <summary>
    /// A copy of AnimalParserService, but with static ambient models instead.
    /// </summary>
    public class AnimalParserService2 : SharedParserService, IAnimalParserService<Race, Sex, Breeder>
    {
        public AnimalParserService2() { }

        public Race ParseRace(string input)
        {
            // Upper-cased before matching, as in ParseSex; each lookup returns the first exact
            // name match, or the default when there is none.
            input = input.ToUpper();
            return Animal.RaceDb.FirstOrDefault(t => t.Name == input);
        }
        public Sex ParseSex(string input)
        {
            input = input.ToUpper();
            return Animal.SexDb.FirstOrDefault(t => t.Name == input);
        }
        public Breeder ParseBreeder(string input)
        {

            // Compared without changing case.
            return Animal.BreederDb.FirstOrDefault(t => t.Name == input);
        }
    }
}
