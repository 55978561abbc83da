/*
 * Provides three lists of ToolbarResource entries for a model: the main toolbar, the hidden one
 * and the other one.
 */
using VELRATOR.ModelModuleProject.CommonModel;
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IModelResource
    {
        List<ToolbarResource> ToolbarResource { get; }

        List<ToolbarResource> HidenToolbarResource { get; }

        List<ToolbarResource> OtherToolbarResource { get; }
    }
}
