/*
 * A settable Name for each IDictionarie entry.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDictionarie
    {
        string Name { get; set; }
    }
}
