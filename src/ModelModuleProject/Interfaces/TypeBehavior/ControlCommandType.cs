namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    /// <summary>
    /// Position of a command in ITypeCommands.Commands. An entity lists its save (new), update
    /// (edit) and delete commands in that order; a filter lists only its read (refresh) command.
    /// </summary>
    public enum ControlCommandType
    {
        NEW = 0,
        EDIT = 1,
        DELETE = 2,
        READ = 0
    }
}
