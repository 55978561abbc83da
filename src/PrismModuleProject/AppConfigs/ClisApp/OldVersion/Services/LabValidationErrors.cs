using Prism.Mvvm;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    /// <summary>
    /// Holds validation messages for animal, sample and test for display.
    /// </summary>
    public class LabValidationErrors : BindableBase
    {
        private string animalError;
        private string sampleError;
        /// <summary>
        /// AnimalError raises change notification through SetProperty.
        /// </summary>
        public string AnimalError
        {
            get { return animalError; }
            set { SetProperty(ref animalError, value); }
        }

        //błędy próbki
        public string SampleError { get => sampleError; set => SetProperty(ref sampleError, value); }

        //błędy Test
        private  string testError;
        /// <summary>
        /// Like SampleError, setting this notifies bindings.
        /// </summary>
        public string TestError { get => testError; set => SetProperty(ref testError, value); }
    }    
}
