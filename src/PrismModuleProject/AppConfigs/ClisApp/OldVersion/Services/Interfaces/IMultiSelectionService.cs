/*
 * Multi-row selection state: selected animals, samples and tests as settable lists, and a command
 * per record kind for selection changes.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using Unity;
using VELRATOR.ModelModuleProject.CommonModel;
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IMultiSelectionService
    {
        List<Animal> SelectedAnimals { get; set; }

        /// <summary>
        /// SelectedAS is kept apart from SelectedSamples, so the two sample selections can hold
        /// different rows.
        /// </summary>
        List<Sample> SelectedAS { get; set; }

        List<Sample> SelectedSamples { get; set; }

        List<Test> SelectedTests { get; set; }

        MyDelegateCommand AnimalSelectionChanged { get; }

        MyDelegateCommand SampleSelectionChanged { get; }

        MyDelegateCommand TestSelectionChanged { get; }
    }

    /// <summary>
    /// Names under which the container holds the multi-row selection of each grid.
    /// </summary>
    public interface IAnimalMultiSelectionService : IMultiSelectionService { }

    public interface ISampleMultiSelectionService : IMultiSelectionService { }

    public interface ITestMultiSelectionService : IMultiSelectionService { }
}
