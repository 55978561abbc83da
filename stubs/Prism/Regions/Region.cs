// Stand-in for Prism 6 (not served here): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Prism.Regions
{
    /// <summary>
    /// Holds a region's views. In a single-active region, activating a view deactivates the
    /// others; in an all-active region every view is active from the moment it is added.
    /// Activation sets IActiveAware.IsActive on the view and on its DataContext.
    /// </summary>
    internal sealed class Region : IRegion
    {
        private readonly bool allActive;
        private readonly ViewsCollection views = new ViewsCollection();
        private readonly ViewsCollection activeViews = new ViewsCollection();
        private readonly Dictionary<string, object> namedViews = new Dictionary<string, object>();
        private Comparison<object> sortComparison = DefaultSortComparison;

        public Region(string name, bool allActive)
        {
            Name = name;
            this.allActive = allActive;
        }

        public string Name { get; }

        public IRegionManager RegionManager { get; set; }

        public IViewsCollection Views => views;

        public IViewsCollection ActiveViews => activeViews;

        public Comparison<object> SortComparison
        {
            get
            {
                return sortComparison;
            }

            set
            {
                sortComparison = value ?? throw new ArgumentNullException(nameof(value));

                // Stable sort, then move views into place so the host keeps its items.
                List<object> sorted = views.OrderBy(v => v, Comparer<object>.Create(sortComparison)).ToList();
                for (int i = 0; i < sorted.Count; i++)
                {
                    int current = views.IndexOf(sorted[i]);
                    if (current != i)
                    {
                        views.Move(current, i);
                    }
                }
            }
        }

        public IRegionManager Add(object view)
        {
            return Add(view, null);
        }

        public IRegionManager Add(object view, string viewName)
        {
            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }

            if (views.Contains(view))
            {
                throw new InvalidOperationException($"The view is already in region '{Name}'.");
            }

            // Prism's Add(view, viewName) throws ArgumentException for a null or empty name, while
            // this stub treats a null name as an unnamed view and stores an empty string as a
            // name.
            if (viewName != null)
            {
                if (namedViews.ContainsKey(viewName))
                {
                    throw new InvalidOperationException($"Region '{Name}' already has a view named '{viewName}'.");
                }

                namedViews.Add(viewName, view);
            }

            // After the last view that sorts before or equal to it.
            int index = 0;
            while (index < views.Count && sortComparison(views[index], view) <= 0)
            {
                index++;
            }

            views.Insert(index, view);

            if (allActive)
            {
                Activate(view);
            }

            return RegionManager;
        }

        public void Remove(object view)
        {
            if (!views.Contains(view))
            {
                throw new ArgumentException($"The view is not in region '{Name}'.", nameof(view));
            }

            if (activeViews.Contains(view))
            {
                activeViews.RemoveItem(view);
                SetIsActive(view, false);
            }

            foreach (string name in namedViews.Where(p => p.Value == view).Select(p => p.Key).ToList())
            {
                namedViews.Remove(name);
            }

            views.RemoveItem(view);
        }

        public void Activate(object view)
        {
            if (!views.Contains(view))
            {
                throw new ArgumentException($"The view is not in region '{Name}'.", nameof(view));
            }

            if (activeViews.Contains(view))
            {
                return;
            }

            List<object> previouslyActive = allActive ? new List<object>() : activeViews.ToList();

            // The new view is added first so the host switches straight to it; the previous
            // views are then deactivated before the new one is told it is active.
            activeViews.Add(view);
            // Prism's single-active region deactivates the current view before it activates the
            // new one, while here both views are briefly in ActiveViews.
            foreach (object other in previouslyActive)
            {
                Deactivate(other);
            }

            SetIsActive(view, true);
        }

        public void Deactivate(object view)
        {
            if (allActive)
            {
                throw new InvalidOperationException($"Every view in region '{Name}' is always active.");
            }

            // A view that is not in the region is ignored here, unlike Prism, where Deactivate
            // throws ArgumentException for it.
            if (activeViews.Contains(view))
            {
                activeViews.RemoveItem(view);
                SetIsActive(view, false);
            }
        }

        public object GetView(string viewName)
        {
            if (string.IsNullOrEmpty(viewName))
            {
                throw new ArgumentException("A view name is required.", nameof(viewName));
            }

            return namedViews.TryGetValue(viewName, out object view) ? view : null;
        }

        private static void SetIsActive(object view, bool isActive)
        {
            if (view is IActiveAware activeView)
            {
                activeView.IsActive = isActive;
            }

            if (view is FrameworkElement element
                && element.DataContext is IActiveAware activeContext
                && !ReferenceEquals(activeContext, view))
            {
                activeContext.IsActive = isActive;
            }
        }

        private static int DefaultSortComparison(object x, object y)
        {
            string xHint = x?.GetType().GetCustomAttribute<ViewSortHintAttribute>()?.Hint;
            string yHint = y?.GetType().GetCustomAttribute<ViewSortHintAttribute>()?.Hint;
            if (xHint == null)
            {
                return yHint == null ? 0 : 1;
            }

            return yHint == null ? -1 : string.CompareOrdinal(xHint, yHint);
        }
    }

    /// <summary>
    /// A read-only observable view list that only its region changes.
    /// </summary>
    internal sealed class ViewsCollection : ReadOnlyObservableCollection<object>, IViewsCollection
    {
        private readonly ObservableCollection<object> items;

        public ViewsCollection()
            : this(new ObservableCollection<object>())
        {
        }

        private ViewsCollection(ObservableCollection<object> items)
            : base(items)
        {
            this.items = items;
        }

        public void Add(object view) => items.Add(view);

        public void Insert(int index, object view) => items.Insert(index, view);

        public void RemoveItem(object view) => items.Remove(view);

        public void Move(int oldIndex, int newIndex) => items.Move(oldIndex, newIndex);
    }
}
