using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    public interface ITestViewModel
    {
        //there is selectionService in this services also
        // testService has dbSet, but not notification
        ITestModelService TestModel { get; set; }

        //animalService has notification, but not dbSet
        ISelectionService SelectionService { get; set; }

    }
}
