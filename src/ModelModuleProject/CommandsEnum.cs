/*
 * Command kinds: save, update, delete, UI refresh, string-id search and custom query.
 */
namespace VELRATOR.ModelModuleProject
{
    public enum CommandsEnum
    {
        Save,
        Update,
        Delete,
        RefreshUI,
        SearchByIdStr,
        CustomQuery
    }
}
