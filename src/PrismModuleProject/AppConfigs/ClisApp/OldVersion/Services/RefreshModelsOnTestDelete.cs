namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using ModelModuleProject.ClisModel;
    using Unity;
    using Prism.Logging;
    using ServicesModuleProject.Interfaces;

    /// <summary>
    /// Removes a deleted test from the loaded lists, then refreshes what is related to its animal.
    /// </summary>
    public class RefreshModelsOnTestDelete : RefreshModelsAbstract
    {
        public RefreshModelsOnTestDelete(IUnityContainer container, ILoggerFacade logger, IErrorHandlerService errorHandler) : base(container, logger, errorHandler)
        {
        }

        public void RefreshModels(Test deletedTest)
        {
            RefreshSelections(deletedTest, entry =>
            {
                // The animal is found through entry.Sample, so the deleted test must still have
                // its Sample loaded.
                var animal = HandleAnimalModel(entry);

                HandleSampleModel(entry);
                HandleTestModel(entry);

                UpdateRelatedAnimals(animal);
                // A null animal, when it is not loaded, makes this line throw.
                UpdateRelatedSamples(animal.Samples);
                UpdateRelatedTests(animal.Samples);

            }, (entry) => 
            {
            });
        }

        private void HandleTestModel(Test entry)
        {
            // Removal is by reference, so only the same instance held in the collection is taken
            // out.
            testModel.Collection.Remove(entry);
        }

        private void HandleSampleModel(Test entry)
        {
            var sample = sampleModel.Collection.FirstOrDefault(a => a.Id == entry.SampleId);

            if (sample != null)
            {
                // The sample is found by id, but removal from its test list is still by reference.
                sample.Tests.Remove(entry);
            }
        }

        private Animal HandleAnimalModel(Test entry)
        {
            Animal animal = null;

            animal = animalModel.Collection.FirstOrDefault(a => a.Id == entry.Sample.AnimalId);

            if (animal != null)
            {
                // remove the test from its sample
                var sample = animal.Samples.FirstOrDefault(s => s.Id == entry.SampleId);
                if (sample != null)
                {
                    sample.Tests.Remove(entry);
                }
            }

            return animal;
        }
    }
}
