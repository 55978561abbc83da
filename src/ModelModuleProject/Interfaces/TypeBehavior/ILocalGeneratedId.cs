/*
 * Gives the next local id number under the given parent id.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ILocalGeneratedId
    {
        int NextLocalIdNr(string parentId);
    }
}
