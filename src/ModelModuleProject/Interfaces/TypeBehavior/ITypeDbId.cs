/*
 * Exposes a settable integer database id named DbId.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ITypeDbId
    {
        int DbId { get; set; }
    }
}
