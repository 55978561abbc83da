/*
 * Provides the column header texts as a string array.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IHeaderService
    {
        string[] Headers { get; }
    }
}
