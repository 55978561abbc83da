/*
 * Exposes a read-only database name string.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDbName
    {
        string DbName { get; }
    }
}
