/*
 * Fills the step-1 header arrays: thirteen animal columns, three sample columns and one test
 * column, each array sized exactly to its entries.
 */
using System.Windows;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class Step1HeadersService : HeaderServiceAbstract
    {
        protected override void InitializeAnimalHeaders()
        {
            // Unlike step 0, this adds the mother's father id and name at 6 and 7, and puts Race
            // before BirthDate.
            animalHeaders = new string[13];
            animalHeaders[0] = Animal.Headers.AnimalId;
            animalHeaders[1] = Animal.Headers.Name;
            animalHeaders[2] = Animal.Headers.DadId;
            animalHeaders[3] = Animal.Headers.DadName;
            animalHeaders[4] = Animal.Headers.MomId;
            animalHeaders[5] = Animal.Headers.MomName;
            animalHeaders[6] = Animal.Headers.MomsDadId;
            animalHeaders[7] = Animal.Headers.MomsDadName;
            animalHeaders[8] = Animal.Headers.Race;
            animalHeaders[9] = Animal.Headers.BirthDate;
            animalHeaders[10] = Animal.Headers.Sex;
            animalHeaders[11] = Animal.Headers.Embriotransfer;
            animalHeaders[12] = Animal.Headers.Breeder;
        }

        protected override void InitializeSampleHeaders()
        {
            // Only the breeder sample number, sample type and collection date.
            sampleHeaders = new string[3];
            sampleHeaders[0] = Sample.Headers.BreederSampleNr;
            sampleHeaders[1] = Sample.Headers.SampleType;
            sampleHeaders[2] = Sample.Headers.CollectionDate;
        }

        protected override void InitializeTestHeaders()
        {
            // Chip type is the only test column in this step.
            testHeaders = new string[1];
            testHeaders[0] = Test.Headers.ChipType;
        }
    }

}
