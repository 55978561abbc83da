/*
 * Provides the list of DialogInfo entries that describe a dialog.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDialogBuilder
    {
        List<DialogInfo> DialogInfo { get; }
    }
}
