using VELRATOR.GraphicsModuleProject.Interfaces;

namespace VELRATOR.PrismModuleProject.Configs
{
    /// <summary>
    /// The sort comparison of a region: views are ordered by their ISortable.SortIndex; views that
    /// are not ISortable come after them.
    /// </summary>
    public static class ViewComparer
    {
        public static int CompareViewModels(object x, object y)
        {
            int xIndex = x is ISortable xs ? xs.SortIndex : int.MaxValue;
            int yIndex = y is ISortable ys ? ys.SortIndex : int.MaxValue;
            return xIndex.CompareTo(yIndex);
        }
    }
}
