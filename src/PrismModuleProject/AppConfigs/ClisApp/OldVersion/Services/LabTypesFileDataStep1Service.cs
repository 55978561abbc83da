/*
 * Reads step 1 rows, which carry a pedigree and animal details but only a few sample and test
 * fields, into Animal, Sample and Test objects. Each property comes from the row column whose
 * 1-based number sits in the matching slot of the inherited sequence arrays, shifted to a 0-based
 * index by ConvertIndexing. Unlike step 0, this layout also yields the mother's father, from
 * animalSequence slots 6 and 7.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class LabTypesFileDataStep1Service : LabTypesFileDataServiceAbstract
    {
        public LabTypesFileDataStep1Service(
            IReadCsvService readcsvBodyService,
            IDbSequenceService dbSequenceService,
            IAnimalParserService animalParserService,
            ISampleParserService sampleParserService,
            ITestParserService testParserService,
            IRelationsService relationsService)
            :base(readcsvBodyService, dbSequenceService, animalParserService,
                  sampleParserService, testParserService, relationsService)
        {
            // Marks this instance as step 1 in the inherited step field.
            step = 1;
        }
        /// <summary>
        /// Same 1-based to 0-based shift as in the other step services, so column 9 reads row[8].
        /// </summary>
        private int ConvertIndexing(int i)
        {
            return i - 1;
        }

        protected override Animal SequenceAnimal(string[] row)
        {
            // Embriotransfer goes through ISharedParserService.ParseBool with the single token
            // "ET", and the cast throws InvalidCastException if the animal parser does not
            // implement that interface. Slots 2 to 7 belong to the parents and are read by the
            // pedigree hooks.
            Animal animal = new Animal
            {
                IdStr = row[ConvertIndexing(animalSequence[0])].Trim(),
                Name = row[ConvertIndexing(animalSequence[1])].Trim(),
                Race = animalParserService.ParseRace(row[ConvertIndexing(animalSequence[8])].Trim()),
                DateOfBirth = animalParserService.ParseDate(row[ConvertIndexing(animalSequence[9])].Trim()),
                Sex = animalParserService.ParseSex(row[ConvertIndexing(animalSequence[10])].Trim()),
                Embriotransfer = ((ISharedParserService)animalParserService).ParseBool(row[ConvertIndexing(animalSequence[11])].Trim(), "ET"),
                Breeder = animalParserService.ParseBreeder(row[ConvertIndexing(animalSequence[12])].Trim())
            };
            return animal;
        }

        protected override Sample SequenceSample(string[] row)
        {
            // Only number, type and collection date are taken, so LabNr and the other dates keep
            // their defaults.
            Sample sample = new Sample
            {
                Nr = row[ConvertIndexing(sampleSequence[0])].Trim(),
                SampleType = sampleParserService.ParseSampleType(row[ConvertIndexing(sampleSequence[1])].Trim()),
                CollectionDate = sampleParserService.ParseDate(row[ConvertIndexing(sampleSequence[2])].Trim())
            };
            return sample;
        }

        protected override Test SequenceTest(string[] row, int tId)
        {
            // Only the chip type is read. tId is not used, so TestId stays unset for step 1.
            Test test = new Test
            {
                ChipType = testParserService.ParseChipType(row[ConvertIndexing(testSequence[0])].Trim())
            };
            return test;
        }

        protected override Animal SequenceMom(string[] row)
        {
            Animal mom = new Animal
            {
                IdStr = row[ConvertIndexing(animalSequence[4])].Trim(),
                Name = row[ConvertIndexing(animalSequence[5])].Trim(),
                Sex = animalParserService.ParseSex("F")
            };
            return mom;
        }

        protected override Animal SequenceDad(string[] row)
        {
            Animal dad = new Animal
            {
                IdStr = row[ConvertIndexing(animalSequence[2])].Trim(),
                Name = row[ConvertIndexing(animalSequence[3])].Trim(),
                Sex = animalParserService.ParseSex("M")
            };
            return dad;
        }

        protected override Animal SequenceMomsDad(string[] row)
        {
            // Mother's father is taken from slots 6 and 7, with sex parsed from the literal "M" as
            // for the father.
            Animal animal = new Animal
            {
                IdStr = row[ConvertIndexing(animalSequence[6])].Trim(),
                Name = row[ConvertIndexing(animalSequence[7])].Trim(),
                Sex = animalParserService.ParseSex("M")
            };
            return animal;
        }
    }
}
