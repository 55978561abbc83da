/*
 * Contract for items that carry a settable SortIndex used for ordering.
 */
namespace VELRATOR.GraphicsModuleProject.Interfaces
{
    public interface ISortable
    {
        int SortIndex { get; set; }
    }
}
