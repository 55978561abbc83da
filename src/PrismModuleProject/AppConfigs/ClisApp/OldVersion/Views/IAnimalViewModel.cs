using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    public interface IAnimalViewModel
    {
        //there is selectionService in this services also
        //animalService has dbSet, but not notification
        IAnimalModelService AnimalModel { get; }

        //animalService has notification, but not dbSet
        ISelectionService SelectionService { get; }

    }
}
