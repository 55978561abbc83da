/*
 * Sets the relations of an animal to its mom, dad and mom's dad, a sample and a test, with the
 * full animal, sample and test lists passed in.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using Unity;
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IRelationsService
    {
        void SetRelations(Animal animal, Animal mom, Animal dad, Animal momsDad, Sample sample, Test test, List<Animal> animals, List<Sample> samples, List<Test> tests);
    }
}
