/*
 * View resources for two levels: column lists keyed by GraphicStyle, and WPF menu items for the
 * master and the slave levels.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using System.Collections.Generic;
using System.Windows.Controls;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IViewResourceMS
    {
        Dictionary<GraphicStyle, List<ColumnResource>> ColumnResources { get; }

        List<MenuItem> MasterMenuResources { get; }

        List<MenuItem> SlaveMenuResources { get; }
    }
}
