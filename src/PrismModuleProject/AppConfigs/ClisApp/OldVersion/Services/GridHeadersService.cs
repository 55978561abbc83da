/*
 * Supplies the column captions for the animal, sample and test grids. HeaderServiceAbstract
 * exposes them through explicit IHeaderService properties that build each array on first read by
 * calling an abstract initializer, then keep returning that same array. GridHeadersService fills
 * the arrays, mostly from the Headers members of the ClisModel Animal, Sample and Test types and
 * partly from literal captions. Callers reach the arrays only through an IHeaderService reference,
 * since the properties are implemented explicitly.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using ClisModel = VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public abstract class HeaderServiceAbstract : IHeaderService
    {
        /// <summary>
        /// These stay null until first read. Each initializer must assign its own field, or the
        /// matching getter returns null and calls the initializer again on the next read.
        /// </summary>
        protected string[] animalHeaders;
        protected string[] sampleHeaders;
        protected string[] testHeaders;

        string[] IHeaderService.Animal
        {
            get
            {
                // The null check runs on every read, so an array is created once. The same
                // instance, including any changes a caller makes to its elements, is then handed
                // to every later caller.
                if (animalHeaders == null)
                {
                    InitializeAnimalHeaders();
                }
                return animalHeaders;
            }
        }
        string[] IHeaderService.Sample
        {
            get
            {
                if (sampleHeaders == null)
                {
                    InitializeSampleHeaders();
                }
                return sampleHeaders;
            }
        }
        string[] IHeaderService.Test
        {
            get
            {
                if (testHeaders == null)
                {
                    InitializeTestHeaders();
                }
                return testHeaders;
            }
        }
        /// <summary>
        /// Initialize animalHeaders
        /// </summary>
        protected abstract void InitializeAnimalHeaders();
        /// <summary>
        /// Initialize sampleHeaders
        /// </summary>
        protected abstract void InitializeSampleHeaders();
        /// <summary>
        /// Initialize testHeaders
        /// </summary>
        protected abstract void InitializeTestHeaders();
    }

    public class GridHeadersService : HeaderServiceAbstract
    {
        /// <summary>
        /// Test columns start with the test date, so the test id has no caption here, unlike
        /// ExportTestMultiSelection, whose header opens with "Test Id".
        /// </summary>
        protected override void InitializeTestHeaders()
        {
            testHeaders = new string[11];
            testHeaders[0] = ClisModel.Test.Headers.TestDate;
            testHeaders[1] = ClisModel.Test.Headers.ChipType;
            testHeaders[2] = ClisModel.Test.Headers.TestValidation;
            testHeaders[3] = ClisModel.Test.Headers.CallRate;
            testHeaders[4] = ClisModel.Test.Headers.SamplePlate;
            testHeaders[5] = ClisModel.Test.Headers.SampleWell;
            testHeaders[6] = ClisModel.Test.Headers.Sentrix;
            testHeaders[7] = ClisModel.Test.Headers.SentrixPos;
            testHeaders[8] = ClisModel.Test.Headers.IsSend;
            testHeaders[9] = ClisModel.Test.Headers.Note;
        }

        protected override void InitializeSampleHeaders()
        {
            // Fifteen captions, indexes 0 to 14. The id, Status, DNA and Water captions are
            // literals rather than Sample.Headers members.
            sampleHeaders = new string[15];
            sampleHeaders[0] = ("Sample Id");
            sampleHeaders[1] = (ClisModel.Sample.Headers.BreederSampleNr);
            sampleHeaders[2] = (ClisModel.Sample.Headers.SampleType);
            sampleHeaders[3] = ("Status");
            sampleHeaders[4] = (ClisModel.Sample.Headers.CollectionDate);
            sampleHeaders[5] = (ClisModel.Sample.Headers.AdmissionDate);
            sampleHeaders[6] = (ClisModel.Sample.Headers.IsolationDate);
            sampleHeaders[7] = (ClisModel.Sample.Headers.Quantity);
            sampleHeaders[8] = (ClisModel.Sample.Headers.DNAConcentration);
            sampleHeaders[9] = ("DNA");
            sampleHeaders[10] = ("Water");
            sampleHeaders[11] = (ClisModel.Sample.Headers.Parameter260280);
            sampleHeaders[12] = (ClisModel.Sample.Headers.IsolateValidation);
            sampleHeaders[13] = (ClisModel.Sample.Headers.IsolateQuantity);
            sampleHeaders[14] = (ClisModel.Sample.Headers.Note);
        }

        protected override void InitializeAnimalHeaders()
        {
            // Eighteen captions, filled in order 0 to 17. Status is the one literal caption, and
            // the parent columns run dad, mom, then mom's dad, each as an id followed by a name.
            animalHeaders = new string[18];
            animalHeaders[0] = (ClisModel.Animal.Headers.AnimalId);
            animalHeaders[1] = (ClisModel.Animal.Headers.Name);
            animalHeaders[2] = ("Status");
            animalHeaders[3] = (ClisModel.Animal.Headers.DadId);
            animalHeaders[4] = (ClisModel.Animal.Headers.DadName);
            animalHeaders[5] = (ClisModel.Animal.Headers.MomId);
            animalHeaders[6] = (ClisModel.Animal.Headers.MomName);
            animalHeaders[7] = (ClisModel.Animal.Headers.MomsDadId);
            animalHeaders[8] = (ClisModel.Animal.Headers.MomsDadName);
            animalHeaders[9] = (ClisModel.Animal.Headers.Race);
            animalHeaders[10] = (ClisModel.Animal.Headers.BirthDate);
            animalHeaders[11] = (ClisModel.Animal.Headers.Sex);
            animalHeaders[12] = (ClisModel.Animal.Headers.Embriotransfer);
            animalHeaders[13] = (ClisModel.Animal.Headers.Breeder);
            animalHeaders[14] = (ClisModel.Animal.Headers.BloodTypeTestNr);
            animalHeaders[15] = (ClisModel.Animal.Headers.OriginOnPaper);
            animalHeaders[16] = (ClisModel.Animal.Headers.IsTwin);
            animalHeaders[17] = (ClisModel.Animal.Headers.Note);
        }
    }
}
