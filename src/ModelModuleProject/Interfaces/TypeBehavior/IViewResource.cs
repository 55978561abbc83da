/*
 * View resources for three levels: grid column lists keyed by GraphicStyle, and WPF menu items for
 * the master, slave and detail levels respectively.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using System.Collections.Generic;
using System.Windows.Controls;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IViewResource
    {
        Dictionary<GraphicStyle, List<ColumnResource>> ColumnResources { get; }

        List<MenuItem> MasterMenuResources { get; }

        List<MenuItem> SlaveMenuResources { get; }

        List<MenuItem> DetailMenuResources { get; }
    }
}
