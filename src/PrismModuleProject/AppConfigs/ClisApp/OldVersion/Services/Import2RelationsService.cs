/*
 * Collects only samples without an error into the samples list. The animal, parents, test and the
 * other lists are left untouched.
 */
using VELRATOR.ModelModuleProject.ClisModel;
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public class Import2RelationsService : IRelationsService
    {
        public void SetRelations(Animal animal, Animal mom, Animal dad, Animal momsDad, Sample sample, Test test, List<Animal> animals, List<Sample> samples, List<Test> tests)
        {
            if (sample.Error == "")
            {
                samples.Add(sample);
            }
        }
    }
}
