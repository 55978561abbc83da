/*
 * Two command kinds, used as keys in ITypeCommands2's command dictionary.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public enum CommandType
    {
        Save,
        Cancel
    }

    
}
