/*
 * Returns selections at three levels of a hierarchy, parent collective, child collective and
 * grandchild, each as a list typed by its own generic parameter.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using VELRATOR.ModelModuleProject.ClisModel;
using Unity;
using VELRATOR.ModelModuleProject.CommonModel;
using System.Collections.Generic;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface ICollectiveSelectionService<P, G, S>
    {
        List<P> ParentCollectiveSelection();

        List<G> ChildCollectiveSelection();

        List<S> GrandChildSelection();        
    }
}
