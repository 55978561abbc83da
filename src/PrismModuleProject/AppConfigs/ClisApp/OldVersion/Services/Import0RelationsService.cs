/*
 * Links one imported row's animal, sample and test into the running animal, sample and test lists,
 * reusing an animal already in the list when the ids match. Rows whose animal carries an error are
 * written to debug output and add nothing.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class Import0RelationsService : IRelationsService
    {
        public void SetRelations(Animal animal, Animal mom, Animal dad, Animal momsDad, Sample sample, Test test, List<Animal> animals, List<Sample> samples, List<Test> tests)
        {
            if (animal.Error == "")
            {
                // The match is by IdStr, so a later row for the same animal attaches its sample to
                // the first animal object. The mom, dad and mom's dad of that later row are then
                // ignored.
                var a = animals.FirstOrDefault(x => x.IdStr == animal.IdStr);
                if (a == null)
                {
                    sample.Animal = animal;
                    sample.Tests.Add(test);
                    test.Sample = sample;

                    // Samples and tests are appended with no duplicate check, one of each per
                    // call.
                    samples.Add(sample);
                    tests.Add(test);

                    if (mom != null && mom.Error == "")
                    {
                        animal.Mom = mom;
                    }
                    if (dad != null && dad.Error == "")
                    {
                        animal.Dad = dad;
                    }
                    // The mom's dad is set through animal.Mom, so it needs mom to have been
                    // assigned just above, or it is skipped.
                    if (momsDad != null && momsDad.Error == "" && animal.Mom != null)
                    {
                        animal.Mom.Dad = momsDad;
                    }
                    animals.Add(animal);
                }
                else
                {
                    sample.Animal = a;
                    sample.Tests.Add(test);
                    test.Sample = sample;

                    samples.Add(sample);
                    tests.Add(test);
                }
            }
            else
            {
                Debug.WriteLine(String.Format("IdStr:{0}, Error:{1}", animal.IdStr, animal.Error));
            }
        }
    }
}
