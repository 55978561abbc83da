/*
 * Returns the next database id as a nullable int, so callers must handle null.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior.Db
{
    public interface INextDbId
    {
        int? NextDbId();
    }
}
