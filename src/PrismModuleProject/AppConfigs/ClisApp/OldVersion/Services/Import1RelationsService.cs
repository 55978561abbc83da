/*
 * Attaches a row's sample and test to its animal only when the sample's Error equals one exact
 * message text. A sample with no error, or with any other error, is dropped along with its test.
 * The animal itself is still added with its parents when it is new, and rows with an animal error
 * are ignored without any output.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class Import1RelationsService : IRelationsService
    {
        public void SetRelations(Animal animal, Animal mom, Animal dad, Animal momsDad, Sample sample, Test test, List<Animal> animals, List<Sample> samples, List<Test> tests)
        {
            if (animal.Error == "")
            {
                // An animal already in the list with the same IdStr takes the sample, and its
                // parents are not updated from this row.
                var a = animals.FirstOrDefault(x => x.IdStr == animal.IdStr);
                if(a == null)
                {
                    // Unlike Import0RelationsService, the test is not added to sample.Tests here;
                    // only test.Sample is set.
                    if (sample.Error == "Numer nie pasuje do wzoru (trzy litery, i numer).")
                    {
                        sample.Animal = animal;
                        samples.Add(sample);

                        test.Sample = sample;
                        tests.Add(test);
                    }

                    if (mom != null && mom.Error == "")
                    {
                        animal.Mom = mom;
                    }
                    if (dad != null && dad.Error == "")
                    {
                        animal.Dad = dad;
                    }
                    // This depends on the mom assignment above, so it is skipped when
                    // there is no mom.
                    if (animal.Mom != null && momsDad != null && momsDad.Error == "")
                    {
                        animal.Mom.Dad = momsDad;
                    }
                    animals.Add(animal);
                }
                else
                {
                    if (sample.Error == "Numer nie pasuje do wzoru (trzy litery, i numer).")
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
