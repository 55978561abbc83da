// Stand-in for Prism 6 (not served here): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Prism.Regions
{
    /// <summary>
    /// A named place in the UI that holds views. Its host control shows them: a ContentControl
    /// shows the active view, an ItemsControl (such as a TabControl) lists all views.
    /// </summary>
    public interface IRegion
    {
        string Name { get; }

        /// <summary>The manager the region is registered with.</summary>
        IRegionManager RegionManager { get; }

        /// <summary>All views, in SortComparison order.</summary>
        IViewsCollection Views { get; }

        /// <summary>The views that are active.</summary>
        IViewsCollection ActiveViews { get; }

        /// <summary>
        /// Orders Views. The default orders views by their ViewSortHint; views without one come
        /// after those with one, in the order they were added.
        /// </summary>
        Comparison<object> SortComparison { get; set; }

        IRegionManager Add(object view);

        /// <summary>Adds a view that GetView can find under viewName.</summary>
        IRegionManager Add(object view, string viewName);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);

        /// <summary>The view added under viewName, or null.</summary>
        object GetView(string viewName);
    }

    /// <summary>
    /// A read-only, observable list of views.
    /// </summary>
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        /// <summary>The region with this name; KeyNotFoundException when there is none.</summary>
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        /// <summary>
        /// Makes an instance of viewType (through the container when the bootstrapper made the
        /// manager) and adds it to the region with this name: at once if the region exists,
        /// otherwise when it is created.
        /// </summary>
        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

        /// <summary>
        /// Like RegisterViewWithRegion(string, Type), with the view made by getContentDelegate.
        /// </summary>
        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }
}
