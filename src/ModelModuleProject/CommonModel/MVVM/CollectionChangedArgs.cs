/*
 * Declares a generic handler type over NotifyCollectionChangingEventArgs<T> and an enum naming
 * five kinds of collection change.
 */
namespace VELRATOR.ModelModuleProject.CommonModel.MVVM
{
    public delegate void CollectionChangingEventHandler<T>(object sender, NotifyCollectionChangingEventArgs<T> e);
    public enum NotifyCollectionChangingAction
    {
        Add,
        Remove,
        Replace,
        Move,
        Reset
    }
}
