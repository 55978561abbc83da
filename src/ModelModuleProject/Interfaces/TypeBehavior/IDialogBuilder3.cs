/*
 * Provides ControlListInfo lists keyed by DialogType, new or edit.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDialogBuilder3
    {
        Dictionary<DialogType , List<ControlListInfo>> DialogInfo { get; }
    }
}
