/*
 * Turns imported text into race, sex and breeder objects by looking up names in the lists held by
 * the injected dictionaries service.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class AnimalParserService : SharedParserService, IAnimalParserService
    {
        private IDictionariesService dictionariesService;
        public AnimalParserService(IDictionariesService dictionariesService)
        {
            this.dictionariesService = dictionariesService;
        }

        public Race ParseRace(string input)
        {
            // The input is upper-cased with the current culture, so only upper-case names can
            // match, and a null input throws here; the same holds in ParseSex.
            input = input.ToUpper();
            return dictionariesService.Races.FirstOrDefault(t => t.Name == input);
        }
        public Sex ParseSex(string input)
        {
            input = input.ToUpper();
            return dictionariesService.Sexes.FirstOrDefault(t => t.Name == input);
        }
        public Breeder ParseBreeder(string input)
        {
            // Breeder names are compared exactly as given, with no case change.
            var breeder = dictionariesService.Breeders.FirstOrDefault(t => t.Name == input);
            return breeder;
        }
    }
}
