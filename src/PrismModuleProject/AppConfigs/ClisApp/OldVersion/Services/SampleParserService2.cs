/*
 * Does the same name lookups for sample types and quantities, but searches the static
 * Sample.TypesDb and Sample.QuantityDb collections rather than the dictionaries service.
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
    public class SampleParserService2 : SharedParserService, ISampleParserService2
    {
        /// <summary>
        /// Dependency Injection
        /// </summary>
        private IDictionariesService dictionariesService;
        public SampleParserService2(IDictionariesService dictionariesService)
        {
            this.dictionariesService = dictionariesService;
        }

        public SampleType ParseSampleType(string input)
        {
            // The input is upper-cased first, so a match needs an upper-case Name. A null input
            // throws, and no match returns the default value.
            input = input.ToUpper();

            return Sample.TypesDb.FirstOrDefault(t => t.Name == input);
        }

        public Quantity ParseQuantity(string input)
        {
            input = input.ToUpper();

            return Sample.QuantityDb.FirstOrDefault(t => t.Name == input);
        }
    }
}
