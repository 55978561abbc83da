/*
 * Exposes a settable integer database id for an entity.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDbId
    {
        int Id { get; set; }
    }
}
