/*
 * Sets up the step-2 sample headers for DNA isolation data and assigns no animal or test headers.
 */
using System.Windows;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class Step2HeadersService : HeaderServiceAbstract
    {
        /// <summary>
        /// Assigns nothing to animalHeaders.
        /// </summary>
        protected override void InitializeAnimalHeaders()
        {
        }

        protected override void InitializeSampleHeaders()
        {
            // Five columns, from lab sample number to the 260/280 parameter, with sample type
            // last.
            sampleHeaders = new string[5];
            sampleHeaders[0] = Sample.Headers.LaboratorySampleIdNr;
            sampleHeaders[1] = Sample.Headers.DNAIsolationDate;
            sampleHeaders[2] = Sample.Headers.DNAConcentration;
            sampleHeaders[3] = Sample.Headers.Parameter260280;
            sampleHeaders[4] = Sample.Headers.SampleType;
        }

        protected override void InitializeTestHeaders()
        {
        }
    }

}
