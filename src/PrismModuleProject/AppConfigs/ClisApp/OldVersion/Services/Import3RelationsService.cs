/*
 * Links a row's sample and test to its animal, reusing an animal already in the list with the same
 * IdStr, and ignores parents entirely. The animal is listed whenever it is new and has no error,
 * even when its sample fails and is left out.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    class Import3RelationsService : IRelationsService
    {
        public void SetRelations(Animal animal, Animal mom, Animal dad, Animal momsDad, Sample sample, Test test, List<Animal> animals, List<Sample> samples, List<Test> tests)
        {
            if (animal.Error == "")
            {
                var a = animals.FirstOrDefault(x => x.IdStr == animal.IdStr);
                if (a == null)
                {
                    if (sample.Error == "")
                    {
                        sample.Animal = animal;
                        samples.Add(sample);

                        // Only test.Sample is set; the test is not added to sample.Tests.
                        test.Sample = sample;
                        tests.Add(test);
                    }
                    animals.Add(animal);
                }
                else
                {
                    if (sample.Error == "")
                    {
                        sample.Animal = a;
                        samples.Add(sample);

                        test.Sample = sample;
                        tests.Add(test);
                    }
                }
            }
        }
    }
}
