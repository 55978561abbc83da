/*
 * Validates the ids typed into the lab dialog by writing each value into the bound Animal, Sample
 * or Test model and reading back that model's Error. Each setter copies the error into the shared
 * LabValidationErrors, or clears it to null when the model reports none. It then publishes that
 * object through the RefreshCommand event so listeners can refresh. Animal, Sample and Test must
 * be assigned before the matching setter runs, since the setters dereference them.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using Prism.Events;
using Prism.Mvvm;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class LabDialogValidationService : BindableBase, ILabDialogValidationService
    {
        protected IEventAggregator eventAggregator;

        public Animal Animal { get; set; }
        public Sample Sample { get; set; }
        public Test Test { get; set; }
        public LabValidationErrors LabValidationErrors { get; set; }
        public LabDialogValidationService(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            // Created once here. Every publish sends this same instance, so subscribers see later
            // changes to it unless the property is replaced.
            LabValidationErrors = new LabValidationErrors();
        }
        /// <summary>
        /// Publishes the whole error set, not just the field that changed, so a listener always
        /// gets the animal, sample and test errors together.
        /// </summary>
        public void SendValidationError()
        {
            eventAggregator.GetEvent<RefreshCommand>().Publish(LabValidationErrors);
        }

        private string animalId;
        public string AnimalId
        {
            get { return animalId; }
            set
            {
                animalId = value;
                Animal.IdStr = animalId;
                if (Animal.Error != "")
                {
                    LabValidationErrors.AnimalError = Animal.Error;
                }
                else
                {
                    LabValidationErrors.AnimalError = null;
                }
                SendValidationError();
            }
        }
        private Sex sex;
        public Sex Sex
        {
            get { return sex; }
            set
            {
                sex = value;
                // Sex and AnimalId share AnimalError, so whichever of the two is set last decides
                // the message shown for the animal.
                Animal.Sex = sex;
                if (Animal.Error != "")
                {
                    LabValidationErrors.AnimalError = Animal.Error;
                }
                else
                {
                    LabValidationErrors.AnimalError = null;
                }
                SendValidationError();
            }
        }


        private string sampleId;
        public string SampleId
        {
            get { return sampleId; }
            set
            {
                sampleId = value;
                Sample.LabNr = sampleId;
                if (Sample.Error != "")
                {
                    LabValidationErrors.SampleError = Sample.Error;
                }
                else
                {
                    LabValidationErrors.SampleError = null;
                }
                SendValidationError();
            }
        }

        private string testId;
        public string TestId
        {
            get { return testId; }
            set
            {
                testId = value;
                Test.TestId = testId;
                if (Test.Error != "")
                {
                    LabValidationErrors.TestError = Test.Error;
                }
                else
                {
                    LabValidationErrors.TestError = null;
                }
                SendValidationError();
            }
        }
    }
}
