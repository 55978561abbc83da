/*
 * Assigns a parent object through a single SetParent call.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ISetParent<P, C>
    {
        void SetParent(P parent);
    }
}
