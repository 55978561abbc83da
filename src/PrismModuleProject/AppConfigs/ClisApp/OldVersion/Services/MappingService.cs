/*
 * Loads the stored CSV column mappings into CsvMappings when constructed, then makes sure steps 0
 * to 3 each have a mapping named "Default", creating any that are missing. Each step's default
 * holds up to three ordered lists of column numbers (animal, sample and test), each turned into a
 * byte array by the serialization service before it is stored. The order in the constructor
 * matters: the load must run first, because the step checks read CsvMappings and would fail on a
 * null collection. Every database call opens its own short-lived ClisCtx rather than sharing one
 * across calls. The two public save methods write straight to the database and leave CsvMappings
 * unchanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using Unity;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.ModelModuleProject.CommonModel.MVVM;
using VELRATOR.ServicesModuleProject.Interfaces;
using VELRATOR.ServicesModuleProject.Serialization;
using Prism.Logging;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
    {
    public class MappingService : ViewModelAbstract, IMappingService
        {
        #region Fields

        private ILoggerFacade logger = null;
        private IUnityContainer container;
        private ClisCtx context = null;
        private MappingCsvRepository mappingCsvRepository;
        private IErrorHandlerService errorHandler = null;
        private ObservableCollection<MappingCsv> _csvMappings = null;
        private ISerializationService serializationService;

        #endregion

        #region ControllingProperies

        public ObservableCollection<MappingCsv> CsvMappings
            {
            get { return _csvMappings; }
            set
                {
                // This compares references, so assigning the same collection instance raises no
                // notifications, while a new collection with equal content still does.
                if (_csvMappings == value)
                    return;

                // The changing event fires before the field is replaced and the changed event
                // after it, so listeners can see both the old and the new collection.
                RaisePropertyChangingEvent( "CsvMappings" );
                _csvMappings = value;
                OnPropertyChanged( "CsvMappings" );
                }
            }
        #endregion
        #region Constructors And Initialisation

        /// <summary>
        /// If the logger or error handler cannot be resolved, Resolve throws here, before any
        /// mapping data is loaded.
        /// </summary>
        public MappingService(IUnityContainer container, ISerializationService serializationService)
            {
            this.container = container;
            logger = container.Resolve<ILoggerFacade>();
            errorHandler = container.Resolve<IErrorHandlerService>();
            

            this.serializationService = serializationService;
            // This must come before the default steps, which look up existing steps in the
            // collection it fills.
            UpdateMappingData();
            SetDefaultCsvMappingStep0Nr();
            SetDefaultCsvMappingStep1Nr();
            SetDefaultCsvMappingStep2Nr();
            SetDefaultCsvMappingStep3Nr();

            logger.Log( "Mapping Model Initialized", Category.Debug, Priority.None );
            }



        /// <summary>
        /// ToList reads every row before the context is disposed. The setter then replaces the
        /// whole collection, so anything bound to the old instance gets a property-changed
        /// notification.
        /// </summary>
        private void UpdateMappingData()

            {
            using (ClisCtx ctx = new ClisCtx() )
                {
                var mappings = ctx.Mappings.ToList();
                CsvMappings = new ObservableCollection<MappingCsv>( mappings );
                }
            }

        #region SetInitialValue

        private void SetDefaultCsvMappingStep0Nr()
            {
            ObservableCollection<int> csvAnimalChunk = Step0AnimalColumnsSequenceNr();
            ObservableCollection<int> csvSampleChunk = Step0SampleColumnsSequenceNr();
            ObservableCollection<int> csvTestChunk = Step0TestColumnsSequenceNr();

            PersistMappingModel( 0, csvAnimalChunk, csvSampleChunk, csvTestChunk );
            }

        private void SetDefaultCsvMappingStep1Nr()
            {
            ObservableCollection<int> csvAnimalChunk = Step1AnimalColumnsSequenceNr();
            ObservableCollection<int> csvSampleChunk = Step1SampleColumnsSequenceNr();
            ObservableCollection<int> csvTestChunk = Step1TestColumnsSequenceNr();

            PersistMappingModel( 1, csvAnimalChunk, csvSampleChunk, csvTestChunk );
            }

        /// <summary>
        /// Step 2 has only a sample list, so its default row gets no AnimalFile or TestFile value.
        /// </summary>
        private void SetDefaultCsvMappingStep2Nr()
            {
            ObservableCollection<int> csvSampleChunk = Step2SampleColumnsSequenceNr();
            PersistMappingModel( 2, null, csvSampleChunk, null );
            }

        private void SetDefaultCsvMappingStep3Nr()
            {
            ObservableCollection<int> csvAnimalChunk = Step3AnimalColumnsSequenceNr();
            ObservableCollection<int> csvSampleChunk = Step3SampleColumnsSequenceNr();
            ObservableCollection<int> csvTestChunk = Step3TestColumnsSequenceNr();
            PersistMappingModel( 3, csvAnimalChunk, csvSampleChunk, csvTestChunk );
            }



        /// <summary>
        /// A default is created only when no mapping of any name exists for the step, so a saved
        /// custom mapping stops the default from coming back. For example, with an empty table at
        /// step 2, the list {2, 4, 5, 9, 11} is serialized into SampleFile, and the row is named
        /// "Default" and saved.
        /// </summary>
        private void PersistMappingModel(int step, ObservableCollection<int> map1, ObservableCollection<int> map2, ObservableCollection<int> map3)
            {


            if (CsvMappings.FirstOrDefault( m => m.Step == step ) == null)
                {
                MappingCsv tempCsvMapping = new MappingCsv();
                if (map1 != null)
                    {
                    // Each list goes through two calls: it is serialized to a stream, and the
                    // stream is copied into the byte array the entity stores.
                    tempCsvMapping.AnimalFile = serializationService.StreamToByteArray( serializationService.SerializeToStream( map1 ) );
                    }
                if (map2 != null)
                    {
                    tempCsvMapping.SampleFile = serializationService.StreamToByteArray( serializationService.SerializeToStream( map2 ) );
                    }
                if (map3 != null)
                    {
                    tempCsvMapping.TestFile = serializationService.StreamToByteArray( serializationService.SerializeToStream( map3 ) );
                    }

                tempCsvMapping.Step = step;
                tempCsvMapping.Name = "Default";

                // The new row goes into the in-memory collection as well as the database, so a
                // later check for the same step finds it without reloading.
                CsvMappings.Add( tempCsvMapping );
                SaveMappingData( tempCsvMapping );
                }
            }

        /// <summary>
        /// The entity is attached to a fresh context, which inserts it as a new row on SaveChanges.
        /// </summary>
        private void SaveMappingData(MappingCsv tempCsvMapping)
            {
            using (ClisCtx ctx = new ClisCtx())
                {

                ctx.Mappings.Add( tempCsvMapping );
                ctx.SaveChanges();
                }
            }

        /// <summary>
        /// Matches only on Step and takes the first stored row, whatever its name, so the caller
        /// should make sure a row for that step exists. The delete is saved before the replacement
        /// is added, which means the removal is committed even if the insert then fails.
        /// </summary>
        public void ResetMappingData(MappingCsv mapping)
            {
            using (ClisCtx context = new ClisCtx())
                {
                var oldMap = context.Mappings.FirstOrDefault( m => m.Step == mapping.Step );
                context.Mappings.Remove( oldMap );
                context.SaveChanges();

                context.Mappings.Add( mapping );
                context.SaveChanges();
                }
            }

        public void SaveMappingDataByName(MappingCsv mapping)
            {
            using (ClisCtx context = new ClisCtx())
                {
                // Unlike ResetMappingData, this matches on both step and name. A mapping saved
                // under a new name is added next to the existing rows for that step, and one with
                // the same name replaces the earlier row.
                var oldMap = context.Mappings.Where( m => m.Step == mapping.Step ).FirstOrDefault( m => m.Name == mapping.Name );
                if (oldMap != null)
                    {
                    context.Mappings.Remove( oldMap );
                    context.SaveChanges();
                    }
                context.Mappings.Add( mapping );
                context.SaveChanges();
                }
            }

        #endregion



        #endregion

        #region Step 0
        /// <summary>
        /// Each step's lists keep the exact order written here; the numbers are not sorted.
        /// </summary>
        private static ObservableCollection<int> Step0TestColumnsSequenceNr()
            {
            ObservableCollection<int> tempCsvTestChunk = new ObservableCollection<int>();            
            tempCsvTestChunk.AddRange( new List<int> { 16,14,20,21,23,24,32 } );
            return tempCsvTestChunk;
            }

        private static ObservableCollection<int> Step0SampleColumnsSequenceNr()
            {
            ObservableCollection<int> tempCsvSampleChunk = new ObservableCollection<int>();
            tempCsvSampleChunk.AddRange( new List<int> { 1, 2, 25, 5, 27, 28, 33, 8, 10, 11, 7 });
            return tempCsvSampleChunk;
            }

        private static ObservableCollection<int> Step0AnimalColumnsSequenceNr()
            {
            ObservableCollection<int> tempCsvAnimalChunk = new ObservableCollection<int>();
            tempCsvAnimalChunk.AddRange( new List<int> { 3, 4, 35, 34, 39, 38, 17, 19, 18, 29, 12, 26, 31 }  );
            return tempCsvAnimalChunk;
            }

        #endregion

        #region Step 1

        private static ObservableCollection<int> Step1TestColumnsSequenceNr()
            {
            return new ObservableCollection<int>() { 2 };
            }

        private static ObservableCollection<int> Step1SampleColumnsSequenceNr()
            {
            return new ObservableCollection<int>() { 1, 3, 4 };
            }

        private static ObservableCollection<int> Step1AnimalColumnsSequenceNr()
            {
            return new ObservableCollection<int>() { 5,6,11,12,13,14,15,16,7,8,9,10,17  };
            }
        #endregion

        #region Step 2

        private static ObservableCollection<int> Step2SampleColumnsSequenceNr()
            {
            ObservableCollection<int> tempCsvSampleChunk = new ObservableCollection<int>();
            tempCsvSampleChunk.AddRange( new List<int> { 2, 4, 5, 9, 11 } );
            return tempCsvSampleChunk;
            }


        #endregion

        #region Step 3

        private static ObservableCollection<int> Step3TestColumnsSequenceNr()
            {
            ObservableCollection<int> tempCsvTestChunk = new ObservableCollection<int>();
            tempCsvTestChunk.AddRange( new List<int> { 27,4,21,22,24,25 } );
            return tempCsvTestChunk;
            }

        private static ObservableCollection<int> Step3SampleColumnsSequenceNr()
            {
            ObservableCollection<int> tempCsvSampleChunk = new ObservableCollection<int>();
            tempCsvSampleChunk.AddRange( new List<int> { 23 } );
            return tempCsvSampleChunk;
            }

        private static ObservableCollection<int> Step3AnimalColumnsSequenceNr()
            {
            ObservableCollection<int> tempCsvAnimalChunk = new ObservableCollection<int>();
            tempCsvAnimalChunk.AddRange( new List<int> { 3, 1, 5 } );
            return tempCsvAnimalChunk;
            }
        #endregion


        }
    }
