/*
 * Provides a dialog's description as a list of ControlListInfo.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDialogBuilder2
    {
        List<ControlListInfo> DialogInfo { get; }
    }
}
