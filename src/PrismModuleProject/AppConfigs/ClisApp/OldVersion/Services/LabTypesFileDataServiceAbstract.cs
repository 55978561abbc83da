using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using VELRATOR.ModelModuleProject.ClisModel;

using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    /// <summary>
    /// This <see cref="LabTypesFileDataServiceAbstract"/> abstract class implements the <see cref="ILabTypesFileDataService"/> interface.
    /// </summary>
    public abstract class LabTypesFileDataServiceAbstract : ILabTypesFileDataService
    {
        /// <summary>
        /// This backing field stores the <see cref="IReadCsvService"/>.
        /// </summary>
        private IReadCsvService readcsvBodyService;
        /// <summary>
        /// This backing field stores a string[] <see cref="List"/>.
        /// </summary>
        private List<string[]> data;

        /// <summary>
        /// This backing field stores the <see cref="IDbSequenceService"/>.
        /// </summary>
        private IDbSequenceService dbSequenceService;
        /// <summary>
        /// This protected field stores the animalSequence <see cref="ObservableCollection{T}"/>.
        /// </summary>
        protected ObservableCollection<int> animalSequence;
        /// <summary>
        /// This protected field stores the sampleSequence <see cref="ObservableCollection{T}"/>.
        /// </summary>
        protected ObservableCollection<int> sampleSequence;
        /// <summary>
        /// This protected field stores the testSequence <see cref="ObservableCollection{T}"/>.
        /// </summary>
        protected ObservableCollection<int> testSequence;

        /// <summary>
        /// This protected field stores the <see cref="IAnimalParserService"/>.
        /// </summary>
        protected IAnimalParserService animalParserService;
        /// <summary>
        /// This protected field stores the <see cref="ISampleParserService"/>.
        /// </summary>
        protected ISampleParserService sampleParserService;
        /// <summary>
        /// This protected field stores the <see cref="ITestParserService"/>.
        /// </summary>
        protected ITestParserService testParserService;
        /// <summary>
        /// This backing field stores the <see cref="IRelationsService"/>.
        /// </summary>
        private IRelationsService relationsService;
        /// <summary>
        /// This protected field stores the step that helps decide how to parse the csv data.
        /// </summary>
        protected int step;

        /// <summary>
        /// This backing field stores a <see cref="Animal"/> <see cref="List"/>.
        /// </summary>
        private List<Animal> animals;
        /// <summary>
        /// This backing field stores a <see cref="Sample"/> <see cref="List"/>.
        /// </summary>
        private List<Sample> samples;
        /// <summary>
        /// This backing field stores a <see cref="Test"/> <see cref="List"/>.
        /// </summary>
        private List<Test> tests;

        /// <summary>
        /// This backing field stores the path to a csv types file.
        /// </summary>
        private string path;

        /// <summary>
        /// This backing field stores the delimiter used in a csv types file.
        /// </summary>
        private string delimiter;

        /// <summary>
        /// This protected abstract method parses a string[] row to create an <see cref="Animal"/> model.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected abstract Animal SequenceAnimal(string[] row);
        /// <summary>
        /// This protected abstract method parses a string[] row to create an <see cref="Animal"/> model.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected abstract Animal SequenceMom(string[] row);
        /// <summary>
        /// This protected abstract method parses a string[] row to create an Animal model.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected abstract Animal SequenceDad(string[] row);
        /// <summary>
        /// This protected abstract method parses a string[] row to create an <see cref="Animal"/> model.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected abstract Animal SequenceMomsDad(string[] row);
        /// <summary>
        /// This protected abstract method parses a string[] row to create a <see cref="Sample"/> model.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected abstract Sample SequenceSample(string[] row);
        /// <summary>
        /// This protected abstract method parses a string[] row to create a <see cref="Test"/> model.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected abstract Test SequenceTest(string[] row, int tId);

        /// <summary>
        /// This constructor initializes a new instance of the <see cref="LabTypesFileDataServiceAbstract"/> abstract class.
        /// </summary>
        /// <param name="readCsvService"></param>
        /// <param name="dbSequenceService"></param>
        /// <param name="animalParserService"></param>
        /// <param name="sampleParserService"></param>
        /// <param name="testParserService"></param>
        /// <param name="relationsService"></param>
        public LabTypesFileDataServiceAbstract(IReadCsvService readCsvService, IDbSequenceService dbSequenceService, IAnimalParserService animalParserService, ISampleParserService sampleParserService, ITestParserService testParserService, IRelationsService relationsService)
        {
            this.readcsvBodyService = readCsvService;
            this.data = new List<string[]>();
            this.dbSequenceService = dbSequenceService;
            this.animalParserService = animalParserService;
            this.sampleParserService = sampleParserService;
            this.testParserService = testParserService;
            this.relationsService = relationsService;
        }

        /// <summary>
        /// This public property gets and sets the path to a csv types file.
        /// </summary>
        public string Path { get => path; set => path = value; }

        /// <summary>
        /// This public property gets and sets the delimiter used in a csv types file.
        /// </summary>
        public string Delimiter { get => delimiter; set => delimiter = value; }

        /// <summary>
        /// This private method reads the csv rows and gets the sequence collections for the current step.
        /// </summary>
        private void Initialize()
        {
            // Path and Delimiter must be set before Animals, Samples or Tests is first read,
            // because this is where the file is read and the previous rows are replaced.
            this.data = readcsvBodyService.ReadCsv(this.Path, this.Delimiter);

            // Step is set before the three sequence collections are read, so that they are taken
            // for the current step rather than for whatever step was set before.
            dbSequenceService.Step = step;
            this.animalSequence = dbSequenceService.AnimalSequence;
            this.sampleSequence = dbSequenceService.SampleSequence;
            this.testSequence = dbSequenceService.TestSequence;
        }
        /// <summary>
        /// Parses every row once and fills the animal, sample and test lists together, so whichever
        /// of the three properties is read first triggers the parse for all of them.
        /// </summary>
        private void ParseData()
        {
            Initialize();

            // The lists are new and empty before the loop, so an empty file leaves them empty
            // rather than null, and the properties do not parse again.
            animals = new List<Animal>();
            samples = new List<Sample>();
            tests = new List<Test>();

#region.GetTestId
            /** This gets the next testId from the Test model.
             * The testId is the number by which to track the test that is currently being iterated
             * and thereby track the animal, the sample and the test of a row. **/
            Test testValueGetter = new Test();

            // The number is nullable; if NextDbId gives null, testId.Value throws on the first
            // row, while a file with no rows never reads it.
            int? testId = testValueGetter.NextDbId();
#endregion

            Animal animal;
            Animal mom;
            Animal dad;
            Animal momsDad;

            Sample sample;

            Test test;

            foreach (string[] row in data)
            {
                #region.Sequence
                /** This parses a single row in the List of string[].**/
                animal = SequenceAnimal(row);
                mom = SequenceMom(row);
                dad = SequenceDad(row);
                momsDad = SequenceMomsDad(row);

                sample = SequenceSample(row);

                // Each row's test gets the next number in turn: if NextDbId gives 120, the rows
                // get 120, 121 and 122.
                test = SequenceTest(row, testId.Value);
                #endregion

                // This method never adds to the three lists itself, so what they hold comes only
                // from SetRelations.
                relationsService.SetRelations(animal, mom, dad, momsDad, sample, test, animals, samples, tests);

                // The number moves on once per row whatever SetRelations does, so it always
                // matches the row's position after the starting number.
                testId = testId + 1;
            }
        }

        /// <summary>
        /// This public method returns a List of animal-parsed data.
        /// </summary>
        public List<Animal> Animals
        {
            get
            {
                // Parsing happens only while the list is null, so changing Path or Delimiter later
                // does not cause the file to be read again.
                if (animals == null)
                {
                    ParseData();
                }
                return animals;
            }
        }

        /// <summary>
        /// This public method returns a List of sample-parsed data.
        /// </summary>
        public List<Sample> Samples
        {
            get
            {
                // The same parse fills the animal and test lists, so reading Samples first also
                // prepares them.
                if (samples == null)
                {
                    ParseData();
                }
                return samples;
            }
        }

        /// <summary>
        /// This public method returns a List of test-parsed data.
        /// </summary>
        public List<Test> Tests
        {
            get
            {
                // After the first parse, the three lists come from one pass over the same rows.
                if (tests == null)
                {
                    ParseData();
                }
                return tests;
            }
        }
    }
}
