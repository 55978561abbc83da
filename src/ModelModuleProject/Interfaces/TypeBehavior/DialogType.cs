/*
 * Tells a dialog apart as new or edit; keys IDialogBuilder3's lists.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public enum DialogType
    {
        New,
        Edit
    }
}
