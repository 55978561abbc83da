// Stand-in for Prism 6 (not served here): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Prism.Regions
{
    /// <summary>
    /// Keeps the regions of a window and the views registered for them.
    /// In XAML, RegionManager.RegionName on a control makes that control a region. The region is
    /// created as soon as a RegionManager is found on the control or one of its parents (the
    /// bootstrapper sets one on the shell with SetRegionManager), or when the control loads.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(OnRegionManagerChanged));

        // Marks a host whose region has been created.
        private static readonly DependencyProperty CreatedRegionProperty = DependencyProperty.RegisterAttached(
            "CreatedRegion", typeof(IRegion), typeof(RegionManager), new PropertyMetadata(null));

        // Hosts with a RegionName whose region is not created yet (no RegionManager found so far).
        private static readonly List<WeakReference> PendingHosts = new List<WeakReference>();

        private readonly RegionCollection regions = new RegionCollection();
        private readonly Dictionary<string, List<Func<object>>> registeredViews = new Dictionary<string, List<Func<object>>>();
        /// <summary>
        /// Prism 6's RegionManager has only a parameterless constructor and gets the views for
        /// RegisterViewWithRegion(name, Type) from the IRegionViewRegistry it finds through the
        /// ServiceLocator; this stub makes them with this factory instead, which is
        /// Activator.CreateInstance unless another one is passed in.
        /// </summary>
        private readonly Func<Type, object> viewFactory;

        /// <summary>Makes views for RegisterViewWithRegion(name, Type) with Activator.</summary>
        public RegionManager()
            : this(Activator.CreateInstance)
        {
        }

        /// <summary>Makes views for RegisterViewWithRegion(name, Type) with viewFactory.</summary>
        public RegionManager(Func<Type, object> viewFactory)
        {
            this.viewFactory = viewFactory ?? throw new ArgumentNullException(nameof(viewFactory));
        }

        public IRegionCollection Regions => regions;

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string)regionTarget.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        public static IRegionManager GetRegionManager(DependencyObject target)
        {
            return (IRegionManager)target.GetValue(RegionManagerProperty);
        }

        public static void SetRegionManager(DependencyObject target, IRegionManager value)
        {
            target.SetValue(RegionManagerProperty, value);
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (viewType == null)
            {
                throw new ArgumentNullException(nameof(viewType));
            }

            return RegisterViewWithRegion(regionName, () => viewFactory(viewType));
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            if (string.IsNullOrEmpty(regionName))
            {
                throw new ArgumentException("A region name is required.", nameof(regionName));
            }

            if (getContentDelegate == null)
            {
                throw new ArgumentNullException(nameof(getContentDelegate));
            }

            if (!registeredViews.TryGetValue(regionName, out List<Func<object>> list))
            {
                list = new List<Func<object>>();
                registeredViews.Add(regionName, list);
            }

            list.Add(getContentDelegate);

            if (regions.ContainsRegionWithName(regionName))
            {
                regions[regionName].Add(getContentDelegate());
            }

            return this;
        }

        /// <summary>
        /// Registers a newly created region and fills it with the views registered for its name.
        /// </summary>
        private void AddRegion(Region region)
        {
            if (regions.ContainsRegionWithName(region.Name))
            {
                throw new InvalidOperationException($"A region named '{region.Name}' already exists.");
            }

            region.RegionManager = this;
            regions.Add(region);

            if (registeredViews.TryGetValue(region.Name, out List<Func<object>> list))
            {
                foreach (Func<object> getContent in list.ToList())
                {
                    region.Add(getContent());
                }
            }
        }

        private static void OnRegionNameChanged(DependencyObject host, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(host) || string.IsNullOrEmpty(e.NewValue as string))
            {
                return;
            }

            if (host.GetValue(CreatedRegionProperty) != null)
            {
                throw new InvalidOperationException("The region name of a control cannot change once its region exists.");
            }

            if (!TryCreateRegion(host))
            {
                lock (PendingHosts)
                {
                    PendingHosts.Add(new WeakReference(host));
                }

                if (host is FrameworkElement element)
                {
                    element.Loaded += OnHostLoaded;
                }
            }
        }

        private static void OnHostLoaded(object sender, RoutedEventArgs e)
        {
            var host = (FrameworkElement)sender;
            if (TryCreateRegion(host))
            {
                host.Loaded -= OnHostLoaded;
            }
        }

        private static void OnRegionManagerChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                return;
            }

            List<DependencyObject> hosts;
            lock (PendingHosts)
            {
                PendingHosts.RemoveAll(r => !r.IsAlive);
                hosts = PendingHosts.Select(r => r.Target as DependencyObject).Where(h => h != null).ToList();
            }

            foreach (DependencyObject host in hosts)
            {
                if (TryCreateRegion(host) && host is FrameworkElement element)
                {
                    element.Loaded -= OnHostLoaded;
                }
            }
        }

        /// <summary>
        /// Creates the host's region if it has none yet and a RegionManager is found on it or
        /// above it. Returns whether the host has a region now.
        /// </summary>
        private static bool TryCreateRegion(DependencyObject host)
        {
            if (host.GetValue(CreatedRegionProperty) != null)
            {
                return true;
            }

            if (!(FindRegionManager(host) is RegionManager manager))
            {
                return false;
            }

            Region region = RegionAdapters.CreateRegion(host, GetRegionName(host));
            host.SetValue(CreatedRegionProperty, region);
            lock (PendingHosts)
            {
                PendingHosts.RemoveAll(r => !r.IsAlive || r.Target == host);
            }

            manager.AddRegion(region);
            return true;
        }

        private static IRegionManager FindRegionManager(DependencyObject element)
        {
            for (DependencyObject current = element; current != null; current = GetParent(current))
            {
                IRegionManager manager = GetRegionManager(current);
                if (manager != null)
                {
                    return manager;
                }
            }

            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            DependencyObject parent = LogicalTreeHelper.GetParent(element);
            if (parent == null && (element is Visual || element is Visual3D))
            {
                parent = VisualTreeHelper.GetParent(element);
            }

            return parent;
        }

        private sealed class RegionCollection : IRegionCollection
        {
            private readonly List<IRegion> regions = new List<IRegion>();

            public IRegion this[string regionName]
            {
                get
                {
                    IRegion region = regions.FirstOrDefault(r => r.Name == regionName);
                    if (region == null)
                    {
                        throw new KeyNotFoundException($"The region manager has no region named '{regionName}'.");
                    }

                    return region;
                }
            }

            public bool ContainsRegionWithName(string regionName)
            {
                return regions.Any(r => r.Name == regionName);
            }

            public void Add(IRegion region)
            {
                // Adds the region with no checks of its own. Prism's RegionCollection.Add throws
                // on a null region, a region without a name or a name already present, sets the
                // region's RegionManager and raises CollectionChanged. Here only AddRegion guards
                // against duplicate names and sets RegionManager before calling this.
                regions.Add(region);
            }

            public IEnumerator<IRegion> GetEnumerator() => regions.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
