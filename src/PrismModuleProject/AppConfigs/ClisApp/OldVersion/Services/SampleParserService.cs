/*
 * Turns free-text names into lookup entities from the injected dictionaries service. Each input is
 * upper-cased and then matched exactly against an entry's Name, so only names stored in upper case
 * can match.
 */
using System;
using System.Data.Entity;
using System.Linq;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ServicesModuleProject.Interfaces;
using System.ComponentModel.DataAnnotations;


namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class SampleParserService : SharedParserService, ISampleParserService
    {
        /// <summary>
        /// Dependency Injection
        /// </summary>
        private IDictionariesService dictionariesService;
        public SampleParserService(IDictionariesService dictionariesService)
        {
            this.dictionariesService = dictionariesService;
        }

        public SampleType ParseSampleType(string input)
        {
            // A null input throws here, and ToUpper uses the current culture. When no Name
            // matches, FirstOrDefault returns the type's default.
            input = input.ToUpper();
            return dictionariesService.SampleTypes.FirstOrDefault(t => t.Name == input);
        }

        public Quantity ParseQuantity(string input)
        {
            input = input.ToUpper();
            // Applies the same upper-case exact match to the Quantities list.
            return dictionariesService.Quantities.FirstOrDefault(t => t.Name == input);
        }

        public SampleStatus ParseStatus(string input)
        {
            input = input.ToUpper();
            // Applies the same rule to the SampleStatus list; for example, "received" finds only
            // an entry named "RECEIVED".
            return dictionariesService.SampleStatus.FirstOrDefault(t => t.Name == input);
        }
    }
}
