/*
 * Holds the status-bar texts for the animal, sample and test selection counts. Each setter uses
 * SetProperty, which stores the value and raises PropertyChanged only when it differs from the
 * current one, so bound text is not notified again for repeated values. All three are null until
 * first set.
 */
using Prism.Mvvm;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    public class StatusBarViewModel : BindableBase
    {
        #region private Fields

        private string animalsSelected;
        private string samplesSelected;
        private string testsSelected;

        #endregion

        #region public Properties 

        public string AnimalsSelected
        {
            get
            {
                return animalsSelected;
            }
            set
            {
                SetProperty(ref animalsSelected, value);
            }
        }

        public string SamplesSelected
        {
            get
            {
                return samplesSelected;
            }
            set
            {
                SetProperty(ref samplesSelected, value);
            }
        }

        public string TestsSelected
        {
            get
            {
                return testsSelected;
            }
            set
            {
                SetProperty(ref testsSelected, value);
            }
        }

        #endregion

    }
}
