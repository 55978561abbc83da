/*
 * Turns one CSV row into an animal, its mother and father, a sample and a test for step 0 of the
 * lab import. Each field is read from the column whose 1-based number sits in a slot of the
 * inherited animalSequence, sampleSequence or testSequence arrays. The protected overrides fill
 * the hooks declared by LabTypesFileDataServiceAbstract, and this class only decides which slot
 * feeds which property. No mother's father is built for this layout.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class LabTypesFileDataStep0Service : LabTypesFileDataServiceAbstract
    {
        public LabTypesFileDataStep0Service(
            IReadCsvService readcsvBodyService,
            IDbSequenceService dbSequenceService,
            IAnimalParserService animalParserService,
            ISampleParserService sampleParserService,
            ITestParserService testParserService,
            IRelationsService relationsService)
            :base(readcsvBodyService, dbSequenceService, animalParserService,
                  sampleParserService, testParserService, relationsService)
        {
            // Marks this instance as step 0 in the step field inherited from the base class.
            step = 0;
        }

        /// <summary>
        /// Turns a 1-based column number into a 0-based array index, so column 1 reads row[0] and
        /// column 12 reads row[11]. A stored 0 gives -1, and any index outside the row makes the
        /// indexer throw IndexOutOfRangeException.
        /// </summary>
        private int ConvertIndexing(int i)
        {
            return i - 1;
        }

        protected override Animal SequenceAnimal(string[] row)
        {
            // ParseBool is reached through ISharedParserService, so the injected animal parser
            // must also implement that interface or the cast throws InvalidCastException. Twin
            // status passes the single token "BB", while IsOriginOnPaper below passes a pair of
            // tokens.
            var isTwin = ((ISharedParserService)animalParserService).ParseBool(row[ConvertIndexing(animalSequence[10])].Trim(), "BB");
            // Slots 2 to 5 of animalSequence are skipped here because SequenceDad and SequenceMom
            // read the parents' columns from them.
            Animal animal = new Animal
            {
                IdStr = row[ConvertIndexing(animalSequence[0])].Trim(),
                Name = row[ConvertIndexing(animalSequence[1])].Trim(),
                DateOfBirth = animalParserService.ParseDate(row[ConvertIndexing(animalSequence[6])].Trim()),
                Race = animalParserService.ParseRace(row[ConvertIndexing(animalSequence[7])].Trim()),
                Sex = animalParserService.ParseSex(row[ConvertIndexing(animalSequence[8])].Trim()),
                Breeder = animalParserService.ParseBreeder(row[ConvertIndexing(animalSequence[9])].Trim()),
                IsTwin = isTwin,
                BloodTypeTestNr = row[ConvertIndexing(animalSequence[11])].Trim(),
                IsOriginOnPaper = ((ISharedParserService)animalParserService).ParseBool(row[ConvertIndexing(animalSequence[12])].Trim(), "TAK", "NIE")
            };
            return animal;
        }

        protected override Sample SequenceSample(string[] row)
        {
            // Parsed once and stored in both AdmissionDate and IsolationDate, so for step 0 rows
            // the two dates always hold the same value.
            var isolationDate = sampleParserService.ParseDate(row[ConvertIndexing(sampleSequence[5])].Trim());
            var dnaConcentration = sampleParserService.ParseDouble(row[ConvertIndexing(sampleSequence[8])].Trim());
            // LabNr joins two columns with no separator, so cells "AB" and "123" give "AB123".
            Sample sample = new Sample
            {
                LabNr = row[ConvertIndexing(sampleSequence[0])].Trim() + row[ConvertIndexing(sampleSequence[1])].Trim(),
                Nr = row[ConvertIndexing(sampleSequence[2])].Trim(),
                SampleType = sampleParserService.ParseSampleType(row[ConvertIndexing(sampleSequence[3])].Trim()),
                CollectionDate = sampleParserService.ParseDate(row[ConvertIndexing(sampleSequence[4])].Trim()),
                AdmissionDate = isolationDate,
                IsolationDate = isolationDate,
                DeadlineDate = sampleParserService.ParseDate(row[ConvertIndexing(sampleSequence[6])].Trim()),
                Quantity = sampleParserService.ParseQuantity(row[ConvertIndexing(sampleSequence[7])].Trim()),
                DNAConcentration = dnaConcentration,
                IzolatQuantity = sampleParserService.ParseQuantity(row[ConvertIndexing(sampleSequence[9])].Trim()),
                Note = row[ConvertIndexing(sampleSequence[10])].Trim()
            };
            return sample;
        }

        protected override Test SequenceTest(string[] row, int tId)
        {
            // TestId comes from the caller's counter rather than the row, so tId 42 gives "T42".
            // IsSend uses the same shared-parser cast as the animal booleans.
            Test test = new Test
            {
                Date = testParserService.ParseDate(row[ConvertIndexing(testSequence[0])].Trim()),
                CallRate = testParserService.ParseDouble(row[ConvertIndexing(testSequence[1])].Trim()),
                WGPlate = row[ConvertIndexing(testSequence[2])].Trim(),
                PlatePosition = row[ConvertIndexing(testSequence[3])].Trim(),
                Sentrix = row[ConvertIndexing(testSequence[4])].Trim(),
                SentrixPosition = row[ConvertIndexing(testSequence[5])].Trim(),
                IsSend = ((ISharedParserService)testParserService).ParseBool(row[ConvertIndexing(testSequence[6])].Trim(), "TAK", "NIE"),
                TestId = $"T{tId}"
            };
            return test;
        }

        protected override Animal SequenceMom(string[] row)
        {
            // Mother is taken from slots 4 and 5. Her sex comes from parsing the literal "F"
            // instead of a column, and only id, name and sex are filled.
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
            // Father is taken from slots 2 and 3, with sex parsed from the literal "M".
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
            // Step 0 rows carry no mother's father, so this hook returns null.
            return null;
        }
    }
}
