/*
 * Loads the column-order sequences for animal, sample and test data from the mapping row stored in
 * the database for the current step and mapping name. Each sequence property loads lazily. On
 * first read, or after Step changes, it re-queries the mapping row, deserializes the byte array
 * for its entity type and caches the result. Changing Step marks all three caches stale at once.
 * Step starts at 0, so set it before reading a sequence. A missing mapping row or an empty column
 * gives a null sequence.
 */
using System.Linq;
using System.IO;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ServicesModuleProject.Serialization;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Collections.ObjectModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class DbSequenceService:IDbSequenceService
    {

        /// <summary>
        /// Supplies the deserializer that turns the stored column bytes back into a sequence.
        /// </summary>
        private ISerializationService serializationService;
        /// <summary>
        /// Source of the mapping name the row lookup filters on.
        /// </summary>
        private IWizardService wizardService;
        /// <summary>
        /// Latest mapping row fetched. Every getter overwrites it through Initialize, so it always
        /// belongs to the last sequence that was refreshed.
        /// </summary>
        private MappingCsv mappingData;

        private ObservableCollection<int> animalSequence;
        private ObservableCollection<int> sampleSequence;
        private ObservableCollection<int> testSequence;
        private int step;

        /// <summary>
        /// Start as true so the first read of each sequence queries the database even when Step
        /// stays at its default 0.
        /// </summary>
        private bool refreshAnimalNeeded = true;
        private bool refreshSampleNeeded = true;
        private bool refreshTestNeeded = true;
        //ctor
        public DbSequenceService(ISerializationService serializationService, IWizardService wizardService)
        {
            this.serializationService = serializationService;
            this.wizardService = wizardService;
            
        }

        //methods

        MappingCsv AquireDbMappingData(int step)
        {
            // The mapping chosen on the welcome page, or the new one named there, under which the
            // wizard saved it when the test mapping page was left.
            string name = string.IsNullOrWhiteSpace(wizardService.NewCsvDbMapping) ? wizardService.CsvDbMapping : wizardService.NewCsvDbMapping;
            // The context is disposed right after the query. FirstOrDefault returns null when no
            // row matches both step and name.
            using (var ctx = new ClisCtx())
                return ctx.Mappings.FirstOrDefault(m=>m.Step == step && m.Name == name);
        }

        

        /// <summary>
        /// Returns null for a null array. The cast throws InvalidCastException if the stored object
        /// is not an ObservableCollection&lt;int&gt;.
        /// </summary>
        ObservableCollection<int> AquireColumnsSequence(byte[] array)
        {
            if (array == null) return null;

            var stream = new MemoryStream(array);
            return (ObservableCollection<int>)serializationService.DeserializeFromStream(stream);
        }

        /// <summary>
        /// Chooses the byte column by type argument: Animal, Sample or Test. Any other type yields
        /// null.
        /// </summary>
        byte[] GetTypeData<T>()
        {
            if (mappingData == null) return null;
            if (typeof(T) == typeof(Animal))
            {
                return mappingData.AnimalFile;
            }
            else if (typeof(T) == typeof(Sample))
            {
                return mappingData.SampleFile;

            }
            else if (typeof(T) == typeof(Test))
            {
                return mappingData.TestFile;

            }
            // A step with no mapping row also yields null, since mappingData is then null.
            return null;
        }



        /// <summary>
        /// Replaces the shared mappingData. Each getter calls it separately, so reading all three
        /// sequences runs three queries.
        /// </summary>
        void Initialize(int step)
        {
            mappingData = AquireDbMappingData(step);
        }

        ObservableCollection<int> AquireSequence<T>()
        {
            return AquireColumnsSequence(GetTypeData<T>());
        }




            /// <summary>
            /// For example, with Step set to 2, the first read queries the step-2 row and
            /// deserializes AnimalFile. Later reads return the cached collection until Step becomes
            /// something other than 2.
            /// </summary>
            public ObservableCollection<int> AnimalSequence
        {
            get 
            {
                if(refreshAnimalNeeded == true)
                {
                    Initialize(step);
                    animalSequence = AquireSequence<Animal>();
                    refreshAnimalNeeded = false;
                }
                return animalSequence; 
            }

        }
        public ObservableCollection<int> SampleSequence 
        {
            get
            {
                if (refreshSampleNeeded == true)
                {
                    Initialize(step);
                    sampleSequence = AquireSequence<Sample>();
                    refreshSampleNeeded = false;
                }
                return sampleSequence;
            }

        }
        public ObservableCollection<int> TestSequence 
        {
            get
            {
                if (refreshTestNeeded == true)
                {
                    Initialize(step);
                    testSequence = AquireSequence<Test>();
                    refreshTestNeeded = false;
                }
                return testSequence;
            }
        }

        public int Step
        {
            get { return step; }
            // Assigning the current value leaves the caches intact. Only an actual change forces
            // the next reads to reload.
            set
            {
                if(step != value)
                {
                    refreshAnimalNeeded = true;
                    refreshSampleNeeded = true;
                    refreshTestNeeded = true;
                }
                step = value;
            }
        }

    }
}
