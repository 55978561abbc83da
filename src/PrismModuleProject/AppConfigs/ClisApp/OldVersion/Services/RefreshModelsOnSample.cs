/*
 * Keeps the in-memory animal, sample and test models and their selections in step after a sample
 * is saved, added or deleted. RefreshModels fetches the sample to work from and adds it to the
 * sample collection when it is new. It then refreshes the related models from its animal downward
 * and points the animal, sample and test selections at matching collection entries. Both steps run
 * as callbacks handed to the inherited RefreshSelections.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.Linq;
    using Unity;
    using Prism.Logging;
    using ServicesModuleProject.Interfaces;
    using ModelModuleProject.ClisModel;

    public class RefreshModelsOnSample : RefreshModelsAbstract
    {
        public RefreshModelsOnSample(IUnityContainer container, ILoggerFacade logger, IErrorHandlerService errorHandler) : base(container, logger, errorHandler)
        {
        }

        public void RefreshModels(Sample modifiedSample, bool isNew, bool isDeleted )
        {
            Sample sample = null;

            // The out parameter and the return value hold the same object; the null start value is
            // overwritten on both paths.
            sample = AquireObjectToUpdate(modifiedSample, isDeleted ,out sample);

            RefreshSelections(sample, entry =>
            {
                if (isNew)
                {
                    AddNewSample(entry);
                }

                //First update the model (top down) (add/hydrate refs)
                UpdateRelatedAnimals(entry.Animal);
                // Samples and tests are both refreshed from the same Samples list of the entry's
                // animal.
                UpdateRelatedSamples(entry.Animal.Samples);
                UpdateRelatedTests(entry.Animal.Samples);

            }, (entry) =>
            {   //Update the selection of the animal and will reflect in the view
                //(for some reason currently needed to refresh the animal model but not the animal list)
                UpdateSelection(entry);
            });
        }

        private Sample AquireObjectToUpdate(Sample modifiedSample, bool isDeleted, out Sample sample)
        {
            // A saved sample is read again by LabNr through a new ClisCtx; a deleted one is taken
            // from the in-memory collection, which gives null if it was never loaded.
            if (!isDeleted)
            {
                sample = sampleModel.QueryFirst(new ClisCtx(), modifiedSample.LabNr);
            }
            else
            {
                sample = sampleModel.Collection.FirstOrDefault(s => s.LabNr == modifiedSample.LabNr);
            }

            return sample;
        }

        private void UpdateSelection(Sample entry)
        {
            // Lookups by Id select the collection's own instances rather than the entry itself; a
            // sample with no tests leaves the test selection as it was.
            animalSelection.SelectedAnimal = animalModel.Collection.FirstOrDefault(a => a.Id == entry.Animal.Id);
            sampleSelection.SelectedSample = sampleModel.Collection.FirstOrDefault(s => s.Id == entry.Id);
            var test = entry.Tests.FirstOrDefault();

            if (test != null)
            {
                testSelection.SelectedTest = testModel.Collection.FirstOrDefault(t => t.Id == test.Id);
            }
        }

        private void AddNewSample(Sample entry)
        {
            // First check that it is not already added to the collection
            Func<Sample,bool> contain = a => a.LabNr == entry.LabNr;

            // then add it
            sampleModel.AddNewFromDbToModel(contain,sampleModel.Collection,entry.LabNr,sampleModel.QueryFirst);
        }
    }
}
