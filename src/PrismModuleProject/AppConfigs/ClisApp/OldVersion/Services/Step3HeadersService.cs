/*
 * Fills the step-3 header arrays: three animal columns, the lab sample number, and the test
 * columns for call rate, Sentrix and plate placement.
 */
using System.Windows;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class Step3HeadersService : HeaderServiceAbstract
    {
        protected override void InitializeAnimalHeaders()
        {
            // Animal id, race and sex, at indexes 0 to 2.
            animalHeaders = new string[3];
            animalHeaders[0] = Animal.Headers.AnimalId;
            animalHeaders[1] = Animal.Headers.Race;
            animalHeaders[2] = Animal.Headers.Sex;
        }

        protected override void InitializeSampleHeaders()
        {
            sampleHeaders = new string[1];
            sampleHeaders[0] = Sample.Headers.LaboratorySampleIdNr;
        }

        protected override void InitializeTestHeaders()
        {
            // Slot 0 is never assigned and so holds null; the five named test headers sit at
            // indexes 1 to 5.
            testHeaders = new string[6];
            testHeaders[1] = Test.Headers.CallRate;
            testHeaders[2] = Test.Headers.Sentrix;
            testHeaders[3] = Test.Headers.SentrixPos;
            testHeaders[4] = Test.Headers.SamplePlate;
            testHeaders[5] = Test.Headers.SampleWell;

        }
    }

}
