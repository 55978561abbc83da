/*
 * Tracks the selected animal, sample and test, with one handler per selection, saving and loading
 * of the selection, plug-in and plug-out calls, and the last id of each kind kept as a string. The
 * three empty derived interfaces below add no members of their own.
 */
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ISelectionService
    {
        void OnAnimalSelection();

        void OnSampleSelection();

        void OnTestSelection();

        void SaveSelection();

        void LoadSelection();

        void PlugIn();

        void PlugOut();

        Animal SelectedAnimal { get; set; }

        Sample SelectedSample { get; set; }

        Test SelectedTest { get; set; }

        string LastAnimalId { get; set; }

        string LastSampleId { get; set; }

        string LastTestId { get; set; }

    }

    /// <summary>
    /// Names under which the container holds the selection service of each grid.
    /// </summary>
    public interface IAnimalSelectionService : ISelectionService { }

    public interface ISampleSelectionService : ISelectionService { }

    public interface ITestSelectionService : ISelectionService { }
}
