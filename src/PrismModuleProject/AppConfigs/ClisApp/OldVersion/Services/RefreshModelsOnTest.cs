/*
 * Brings the in-memory models and selections up to date after a test is saved or added. The test
 * is read again by TestId and added to the test collection when new. The models are then refreshed
 * from its animal downward, and finally the test, its sample and its animal are selected.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using ModelModuleProject.ClisModel;
    using Prism.Logging;
    using Unity;
    using ServicesModuleProject.Interfaces;

    public class RefreshModelsOnTest : RefreshModelsAbstract
    {

        public RefreshModelsOnTest(IUnityContainer container, ILoggerFacade logger, IErrorHandlerService errorHandler) : base(container, logger, errorHandler)
        {
        }

        public void RefreshModels(Test modifiedTest, bool isNew)
        {
            // Both callbacks use this reloaded entity, not modifiedTest, and reach the animal
            // through entry.Sample.Animal.
            var entity = testModel.QueryFirst(new ClisCtx(), modifiedTest.TestId);

            RefreshSelections(entity, entry =>
            {
                if (isNew)
                {
                    AddNewTest(entry);
                }

                //First update the model (top down) (add/hydrate refs)
                UpdateRelatedAnimals(entry.Sample.Animal);
                UpdateRelatedSamples(entry.Sample.Animal.Samples);
                UpdateRelatedTests(entry.Sample.Animal.Samples);

            }, (entry) =>
            {

                //Update the selection of the animal and will reflect in the view
                //(for some reason currently needed to refresh the animal model but not the animal list)
                testSelection.SelectedTest = testModel.Collection.FirstOrDefault(t => t.Id == entry.Id);
                // Each selection is looked up by Id in its own collection, so the selected objects
                // are the collection instances rather than the reloaded entity.
                sampleSelection.SelectedSample = sampleModel.Collection.FirstOrDefault(s => s.Id == entry.Sample.Id);
                animalSelection.SelectedAnimal = animalModel.Collection.FirstOrDefault(a => a.Id == entry.Sample.Animal.Id);
            });
        }

        private void AddNewTest(Test entry)
        {
            Func<Test, bool> contain = t =>
            {
                return t.TestId == entry.TestId;
            };

            testModel.AddNewFromDbToModel(contain, testModel.Collection, entry.TestId, testModel.QueryFirst);
        }
    }
}
