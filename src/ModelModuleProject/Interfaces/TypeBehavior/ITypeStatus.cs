/*
 * Exposes a read-only status text.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ITypeStatus
    {
        string Status { get; }
    }
}
