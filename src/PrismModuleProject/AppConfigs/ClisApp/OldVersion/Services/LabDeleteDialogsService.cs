/*
 * Groups the three delete-dialog services for animals, samples and tests behind one object, so
 * callers get all three from one dependency.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class LabDeleteDialogsService : ILabDeleteDialogsService
    {
        private IDeleteDialogsService animalsDeleteDialogsService;
        private IDeleteDialogsService samplesDeleteDialogsService;
        private IDeleteDialogsService testsDeleteDialogsService;

        /// <summary>
        /// All three parameters share one type, so only their position decides which property
        /// returns which service. Swapping arguments at the call site compiles but mixes up the
        /// dialogs, and a null argument is not checked and is returned as is.
        /// </summary>
        public LabDeleteDialogsService(IDeleteDialogsService animalsDeleteDialogsService, IDeleteDialogsService samplesDeleteDialogsService, IDeleteDialogsService testsDeleteDialogsService)
        {
            this.animalsDeleteDialogsService = animalsDeleteDialogsService;
            this.samplesDeleteDialogsService = samplesDeleteDialogsService;
            this.testsDeleteDialogsService = testsDeleteDialogsService;
        }
        public IDeleteDialogsService AnimalsDeleteDialogs
        {
            get
            {
                return animalsDeleteDialogsService;
            }
        }
        public IDeleteDialogsService SamplesDeleteDialogs
        {
            get
            {
                return samplesDeleteDialogsService;
            }
        }
        public IDeleteDialogsService TestsDeleteDialogs
        {
            get
            {
                return testsDeleteDialogsService;
            }
        }
    }
}
