/*
 * Fills the column-header arrays for step 0 by overriding the three HeaderServiceAbstract
 * initializers, one each for test, sample and animal headers. Each array is sized to its entries,
 * and an entry's index is its column position. Test headers keep the case they are defined in.
 * Every animal header is upper-cased. Among the sample headers, only Note is upper-cased.
 */
using System;
using System.Windows;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class Step0HeadersService : HeaderServiceAbstract
    {
        protected override void InitializeTestHeaders()
        {
            // Seven test columns, from date through the send flag; the array length must grow if a
            // header is added.
            testHeaders = new string[7];
            testHeaders[0] = Test.Headers.TestDate;
            testHeaders[1] = Test.Headers.CallRate;
            testHeaders[2] = Test.Headers.SamplePlate;
            testHeaders[3] = Test.Headers.SampleWell;
            testHeaders[4] = Test.Headers.Sentrix;
            testHeaders[5] = Test.Headers.SentrixPos;
            testHeaders[6] = Test.Headers.IsSend;
        }

        protected override void InitializeSampleHeaders()
        {
            // Eleven sample columns; only index 10 (Note) is upper-cased, and the others are used
            // as defined.
            sampleHeaders = new string[11];
            sampleHeaders[0] = Sample.Headers.LaboratorySampleIdText;
            sampleHeaders[1] = Sample.Headers.LaboratorySampleIdNr;
            sampleHeaders[2] = Sample.Headers.BreederSampleNr;
            sampleHeaders[3] = Sample.Headers.SampleType;
            sampleHeaders[4] = Sample.Headers.CollectionDate;
            sampleHeaders[5] = Sample.Headers.AdmissionDate;
            sampleHeaders[6] = Sample.Headers.DeadlineDate;
            sampleHeaders[7] = Sample.Headers.Quantity;
            sampleHeaders[8] = Sample.Headers.DNAConcentration;
            sampleHeaders[9] = Sample.Headers.IsolateQuantity;
            sampleHeaders[10] = Sample.Headers.Note.ToUpper();
        }

        protected override void InitializeAnimalHeaders()
        {
            // Thirteen animal columns, all upper-cased with ToUpper, which uses the current
            // culture.
            animalHeaders = new string[13];
            animalHeaders[0] = Animal.Headers.AnimalId.ToUpper();
            animalHeaders[1] = Animal.Headers.Name.ToUpper();
            animalHeaders[2] = Animal.Headers.DadId.ToUpper();
            animalHeaders[3] = Animal.Headers.DadName.ToUpper();
            animalHeaders[4] = Animal.Headers.MomId.ToUpper();
            animalHeaders[5] = Animal.Headers.MomName.ToUpper();
            animalHeaders[6] = Animal.Headers.BirthDate.ToUpper();
            animalHeaders[7] = Animal.Headers.Race.ToUpper();
            animalHeaders[8] = Animal.Headers.Sex.ToUpper();
            animalHeaders[9] = Animal.Headers.Breeder.ToUpper();
            animalHeaders[10] = Animal.Headers.IsTwin.ToUpper();
            animalHeaders[11] = Animal.Headers.BloodTypeTestNr.ToUpper();
            animalHeaders[12] = Animal.Headers.OriginOnPaper.ToUpper();
        }
    }

}
