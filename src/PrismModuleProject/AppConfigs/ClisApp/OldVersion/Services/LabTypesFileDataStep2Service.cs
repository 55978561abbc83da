/*
 * Handles step 2 rows, which describe only a DNA sample, so every animal, parent and test hook
 * returns null and only SequenceSample builds an object. Columns are located through the inherited
 * sampleSequence slots, and ConvertIndexing turns each 1-based column number into a row index.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class LabTypesFileDataStep2Service : LabTypesFileDataServiceAbstract
    {
        public LabTypesFileDataStep2Service(
            IReadCsvService readcsvBodyService,
            IDbSequenceService dbSequenceService,
            IAnimalParserService animalParserService,
            ISampleParserService sampleParserService,
            ITestParserService testParserService,
            IRelationsService relationsService)
            :base(readcsvBodyService, dbSequenceService, animalParserService,
                  sampleParserService, testParserService, relationsService)
        {
            step = 2;
        }

        /// <summary>
        /// Column 1 maps to row[0]. A slot value outside 1 to row.Length makes the row lookup
        /// throw.
        /// </summary>
        private int ConvertIndexing(int i)
        {
            return i - 1;
        }

        protected override Animal SequenceAnimal(string[] row)
        {
            return null;
        }

        protected override Sample SequenceSample(string[] row)
        {
            // LabNr is the column text with the "SPG" prefix, so "1024" becomes "SPG1024". Slots 0
            // to 4 feed LabNr, isolation date, DNA concentration, nr260280 and sample type in that
            // order.
            Sample sample = new Sample
            {
                LabNr = "SPG" + row[ConvertIndexing(sampleSequence[0])].Trim(),
                IsolationDate = sampleParserService.ParseDate(row[ConvertIndexing(sampleSequence[1])].Trim()),
                DNAConcentration = sampleParserService.ParseDouble(row[ConvertIndexing(sampleSequence[2])].Trim()),
                nr260280 = sampleParserService.ParseDouble(row[ConvertIndexing(sampleSequence[3])].Trim()),
                SampleType = sampleParserService.ParseSampleType(row[ConvertIndexing(sampleSequence[4])].Trim())
            };
            return sample;
        }

        protected override Test SequenceTest(string[] row, int tId)
        {
            // This step layout has no test data, so the hook returns null and tId is ignored.
            return null;
        }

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
