// Stand-in for Prism 6 (not served here): only the members this project calls.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Prism.Regions
{
    /// <summary>
    /// Makes a region for a host control and ties the control to it:
    /// ContentControl - single active view, shown as Content; the first view added is activated
    ///   when no view is active.
    /// Selector (TabControl, ListBox, ...) - all views are the items; the selected item is the
    ///   single active view, both ways.
    /// Other ItemsControl - all views are the items and all are active.
    /// </summary>
    internal static class RegionAdapters
    {
        public static Region CreateRegion(DependencyObject host, string name)
        {
            switch (host)
            {
                case ContentControl contentControl:
                    return ForContentControl(contentControl, name);
                case Selector selector:
                    return ForSelector(selector, name);
                case ItemsControl itemsControl:
                    return ForItemsControl(itemsControl, name);
                default:
                    throw new InvalidOperationException(
                        $"Region '{name}': a {host.GetType().Name} cannot host a region; use a ContentControl or an ItemsControl.");
            }
        }

        private static Region ForContentControl(ContentControl host, string name)
        {
            if (host.Content != null)
            {
                throw new InvalidOperationException($"Region '{name}': the ContentControl must be empty.");
            }

            var region = new Region(name, allActive: false);
            ((INotifyCollectionChanged)region.ActiveViews).CollectionChanged +=
                (sender, e) => host.Content = region.ActiveViews.LastOrDefault();
            ((INotifyCollectionChanged)region.Views).CollectionChanged += (sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add && !region.ActiveViews.Any())
                {
                    region.Activate(e.NewItems[0]);
                }
            };
            return region;
        }

        private static Region ForSelector(Selector host, string name)
        {
            var region = new Region(name, allActive: false);
            host.ItemsSource = region.Views;

            ((INotifyCollectionChanged)region.ActiveViews).CollectionChanged += (sender, e) =>
            {
                object active = region.ActiveViews.LastOrDefault();
                if (!ReferenceEquals(host.SelectedItem, active))
                {
                    host.SelectedItem = active;
                }
            };

            host.SelectionChanged += (sender, e) =>
            {
                // SelectionChanged bubbles; only the host's own selection counts.
                if (!ReferenceEquals(e.OriginalSource, host))
                {
                    return;
                }

                foreach (object removed in e.RemovedItems)
                {
                    if (region.Views.Contains(removed))
                    {
                        region.Deactivate(removed);
                    }
                }

                foreach (object added in e.AddedItems)
                {
                    if (region.Views.Contains(added))
                    {
                        region.Activate(added);
                    }
                }
            };
            return region;
        }

        private static Region ForItemsControl(ItemsControl host, string name)
        {
            var region = new Region(name, allActive: true);
            host.ItemsSource = region.Views;
            return region;
        }
    }
}
