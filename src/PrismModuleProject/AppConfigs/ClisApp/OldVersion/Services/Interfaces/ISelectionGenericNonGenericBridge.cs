/*
 * Selection contract with handlers named for parent and child instead of animal, sample and test.
 * It still exposes one selected record of each of those three kinds, but keeps no last ids.
 */
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ISelectionGenericNonGenericBridge
    {
        void OnParentSelection();

        void OnChildSelection();

        void SaveSelection();

        void LoadSelection();

        void PlugIn();

        void PlugOut();

        Animal SelectedAnimal { get; set; }

        Sample SelectedSample { get; set; }

        Test SelectedTest { get; set; }
    }
}
