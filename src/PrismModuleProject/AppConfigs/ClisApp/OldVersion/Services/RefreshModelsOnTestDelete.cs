/*
 * Removes a deleted test from the in-memory models. It is taken from its sample within the loaded
 * animal, from the matching sample in the sample collection, and from the test collection itself.
 * When the animal is loaded, the related models are refreshed from its Samples list. Selections
 * are left unchanged.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using ModelModuleProject.ClisModel;
    using Unity;
    using Prism.Logging;
    using ServicesModuleProject.Interfaces;

    public class RefreshModelsOnTestDelete : RefreshModelsAbstract
    {
        public RefreshModelsOnTestDelete(IUnityContainer container, ILoggerFacade logger, IErrorHandlerService errorHandler) : base(container, logger, errorHandler)
        {
        }

        public void RefreshModels(Test deletedTest)
        {
            RefreshSelections(deletedTest, entry =>
            {
                // The deleted test must carry its Sample, since the animal is found through
                // entry.Sample.AnimalId.
                var animal = HandleAnimalModel(entry);

                HandleSampleModel(entry);
                HandleTestModel(entry);

                // An animal that is not loaded has nothing related to refresh.
                if (animal == null)
                {
                    // Returning here skips only the related-model refresh; the removals above have
                    // already run.
                    return;
                }

                UpdateRelatedAnimals(animal);
                UpdateRelatedSamples(animal.Samples);
                UpdateRelatedTests(animal.Samples);

            }, (entry) => 
            {
            });
        }

        private void HandleTestModel(Test entry)
        {
            // Matched by TestId, as the deleted test may be another instance than the one the
            // collection holds.
            testModel.Collection.Remove(testModel.Collection.FirstOrDefault(GenericModel.IdStrPredicate(entry)));
        }

        private void HandleSampleModel(Test entry)
        {
            // The sample is matched by SampleId in the sample collection, separately from the
            // animal's own Samples list handled in HandleAnimalModel.
            var sample = sampleModel.Collection.FirstOrDefault(a => a.Id == entry.SampleId);

            if (sample != null)
            {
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
