using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Views
{
    public interface ISampleViewModel
    {
        //there is selectionService in this services also
        //SampleService has dbSet, but not notification
        ISampleModelService SampleModel { get; }

        //SampleService has notification, but not dbSet
        ISelectionService SelectionService { get; }

    }

}
