namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    /// <summary>
    /// A navigation collection of slave entities that can mark them all for deletion together with
    /// their master.
    /// </summary>
    public interface IEntityCollection
    {
        /// <summary>
        /// Returns the entities it marked.
        /// </summary>
        object[] SetToDeleteSlaveEntities();
    }
}
