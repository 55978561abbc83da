/*
 * Removes a deleted sample from the in-memory models. The sample is detached from its animal's
 * Samples and dropped from the sample collection, and every test with its SampleId is dropped from
 * the test collection. When the animal is loaded, the related animal, sample and test models are
 * then refreshed from its reduced Samples list. No selection is changed.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using ModelModuleProject.ClisModel;
    using Unity;
    using Prism.Logging;
    using ServicesModuleProject.Interfaces;

    public class RefreshModelsOnSampleDelete : RefreshModelsAbstract
    {
        public RefreshModelsOnSampleDelete(IUnityContainer container, ILoggerFacade logger, IErrorHandlerService errorHandler) : base(container, logger, errorHandler)
        {
        }

        public void RefreshModels(Sample deletedSample)
        {
            RefreshSelections(deletedSample, entry =>
            {
                // The animal is matched by the sample's AnimalId, not through the sample's Animal
                // reference.
                var animal = HandleAnimalModel(entry);

                HandleSampleModel(entry);
                HandleTestModel(entry);

                // If the animal is not loaded this is null and there is nothing related to refresh.
                if (animal != null)
                {
                    UpdateRelatedAnimals(animal);
                    UpdateRelatedSamples(animal.Samples);
                    UpdateRelatedTests(animal.Samples);
                }
            }, (entry) =>
            {
            });

        }

        private void HandleTestModel(Sample entry)
        {
            // Make a temp collection to not get runtime exception
            var testmodels = (from t in testModel.Collection select t).Where(t => t.SampleId == entry.Id).ToList();
            // For example, a sample with three tests has all three removed, one per pass over the
            // snapshot.
            for (var i = 0; i < testmodels.Count; i++)
            {
                testModel.Collection.Remove(testmodels[i]);
            }
        }

        private void HandleSampleModel(Sample entry)
        {
            sampleModel.Collection.Remove(sampleModel.Collection.FirstOrDefault(GenericModel.IdStrPredicate(entry)));
        }

        private Animal HandleAnimalModel(Sample entry)
        {
            Animal animal = null;

            animal = animalModel.Collection.FirstOrDefault(a => a.Id == entry.AnimalId);

            if (animal != null)
            {
                // first remove sample
                var removeFromAnimal = animal.Samples.FirstOrDefault(s => s.LabNr == entry.LabNr);
                if (removeFromAnimal != null)
                {
                    animal.Samples.Remove(removeFromAnimal);
                }
            }

            return animal;
        }
    }
}
