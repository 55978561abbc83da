using VELRATOR.ModelModuleProject.ClisModel;
using Unity;
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    /// <summary>
    /// Current selection on each of the three levels.
    /// </summary>
    public interface IGenericSelectionService<P, S, T> : ISelectionGenericNonGenericBridge
    {
        P SelectedParent { get; set; }

        S SelectedChild { get; set; }

        T SelectedGrandChild { get; set; }
    }

    /// <summary>
    /// Names under which the container holds the selection of each grid: animals (with their
    /// samples and tests), samples (with tests and animal) and tests (with sample and animal).
    /// </summary>
    public interface IAnimalGenericSelectionService : IGenericSelectionService<Animal, Sample, Test> { }

    public interface ISampleGenericSelectionService : IGenericSelectionService<Sample, Test, Animal> { }

    public interface ITestGenericSelectionService : IGenericSelectionService<Test, Sample, Animal> { }
}
