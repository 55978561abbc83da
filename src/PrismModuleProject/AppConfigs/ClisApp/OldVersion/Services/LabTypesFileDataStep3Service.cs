/*
 * Handles step 3 rows, which pair a sample number with an animal's id, race and sex and with a
 * test's plate and Sentrix positions. Each field comes from the 1-based column held in the
 * matching inherited sequence slot. No parents are built, so the three pedigree hooks return null.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class LabTypesFileDataStep3Service : LabTypesFileDataServiceAbstract
    {
        public LabTypesFileDataStep3Service(
            IReadCsvService readcsvBodyService,
            IDbSequenceService dbSequenceService,
            IAnimalParserService animalParserService,
            ISampleParserService sampleParserService,
            ITestParserService testParserService,
            IRelationsService relationsService)
            :base(readcsvBodyService, dbSequenceService, animalParserService,
                  sampleParserService, testParserService, relationsService)
        {
            step = 3;
        }

        /// <summary>
        /// Shifts the stored 1-based column number to a 0-based index, so column 4 reads row[3].
        /// </summary>
        private int ConvertIndexing(int i)
        {
            return i - 1;
        }

        protected override Animal SequenceAnimal(string[] row)
        {
            // Only id, race and sex are filled, so name, birth date and breeder stay unset.
            Animal animal = new Animal
            {
                IdStr = row[ConvertIndexing(animalSequence[0])].Trim(),
                Race = animalParserService.ParseRace(row[ConvertIndexing(animalSequence[1])].Trim()),
                Sex = animalParserService.ParseSex(row[ConvertIndexing(animalSequence[2])].Trim()),
            };
            return animal;
        }

        protected override Sample SequenceSample(string[] row)
        {
            // Builds LabNr with the same "SPG" prefix as step 2, so a cell "1024" again gives
            // "SPG1024".
            Sample sample = new Sample
            {
                LabNr = "SPG" + row[ConvertIndexing(sampleSequence[0])].Trim(),
            };
            return sample;
        }

        protected override Test SequenceTest(string[] row, int tId)
        {
            // TestId is read from the row here, not from tId, so a cell "57" yields "T57" and the
            // tId argument is unused. Unlike step 0, no test date or IsSend flag is read.
            Test test = new Test
            {
                TestId = "T" + row[ConvertIndexing(testSequence[0])].Trim(),
                CallRate = testParserService.ParseDouble(row[ConvertIndexing(testSequence[1])].Trim()),
                Sentrix = row[ConvertIndexing(testSequence[2])].Trim(),
                SentrixPosition = row[ConvertIndexing(testSequence[3])].Trim(),
                WGPlate = row[ConvertIndexing(testSequence[4])].Trim(),
                PlatePosition = row[ConvertIndexing(testSequence[5])].Trim(),
            };
            return test;
        }

        /// <summary>
        /// This layout has no pedigree columns, so mother, father and mother's father all come back
        /// null.
        /// </summary>
        protected override Animal SequenceMom(string[] row)
        {
            return null;
        }

        protected override Animal SequenceDad(string[] row)
        {
            return null;
        }

        protected override Animal SequenceMomsDad(string[] row)
        {
            return null;
        }
    }
}
