/*
 * Groups four injected model services (animal, sample, test and dictionaries) behind one object,
 * so consumers can take a single dependency and reach each service through a read-only property.
 * The constructor stores the references as given, with no null checks, so a null argument comes
 * back out of the matching property. Nothing in the class replaces a reference after construction,
 * and the class adds no behaviour of its own.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
    {
    public class ModelsService : IModelsService
        {
        #region Fields
        #region Dependencies
        private IAnimalModelService animalModelService = null;
        private ISampleModelService sampleModelService = null;
        private ITestModelService testModelService = null;
        private IDictionariesService dictionariesService = null;
        #endregion

        #endregion
        #region Constructors And Initialisation
        public ModelsService(IAnimalModelService animalModelService, ISampleModelService sampleModelService, ITestModelService testModelService, IDictionariesService dictionariesService)
            {
            this.animalModelService = animalModelService;
            this.sampleModelService = sampleModelService;
            this.testModelService = testModelService;
            this.dictionariesService = dictionariesService;
            }

        #endregion

        #region ContainedServices


        #region Injected

        /// <summary>
        /// Returns the same instance for every caller, so any state inside the service is shared by
        /// all code that uses this object.
        /// </summary>
        public IAnimalModelService AnimalModelService
            {
            get { return animalModelService; }
            }

        public ISampleModelService SampleModelService
            {
            get { return sampleModelService; }
            }

        public ITestModelService TestModelService
            {
            get { return testModelService; }
            }
        public IDictionariesService DictionariesService
            {
            get { return dictionariesService; }
            }
        #endregion      


        #endregion        
        }
    }
