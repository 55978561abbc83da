/*
 * Keys for the interaction dictionaries: InteractionMode picks the level or dialog,
 * InteractionType picks the action.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public enum InteractionMode
    {
        Master,
        Slave,
        Detail,
        MasterSlaveDialog
    }

    public enum InteractionType
    {
        New,
        Edit,
        NewChild,
        Delete,
        Filter,
        Report,
        DeleteGroup,
        ReportGroup
    }
}
