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
}
