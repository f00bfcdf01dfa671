// Stands in for Prism (Prism.Wpf, namespace Prism.Regions), which no package registry serves:
// named regions that keep their views and the active one among them, view registration by region
// name, navigation to a view by name, and the attached properties that let a control host a
// region. Written from the calls the parts make.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Prism.Ioc;

namespace Prism.Regions
{
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    public interface IRegion
    {
        string Name { get; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        IRegionManager RegionManager { get; }

        IRegionManager Add(object view);

        IRegionManager Add(object view, string viewName);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);

        object GetView(string viewName);
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        IRegionManager AddToRegion(string regionName, object view);

        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);

        void RequestNavigate(string regionName, string source);
    }

    internal sealed class ViewsCollection : ReadOnlyObservableCollection<object>, IViewsCollection
    {
        public ViewsCollection(ObservableCollection<object> list)
            : base(list)
        {
        }
    }

    /// <summary>
    /// A region that shows one view at a time: activating a view deactivates the others, and the
    /// first view added to a region with no active view becomes active. A hosting ContentControl
    /// shows the active view; a hosting ItemsControl lists the views.
    /// </summary>
    public class Region : IRegion
    {
        private readonly ObservableCollection<object> _views = new ObservableCollection<object>();
        private readonly ObservableCollection<object> _activeViews = new ObservableCollection<object>();
        private readonly Dictionary<string, object> _named = new Dictionary<string, object>();
        private DependencyObject _host;

        public Region(string name, IRegionManager regionManager)
        {
            Name = name;
            RegionManager = regionManager;
            Views = new ViewsCollection(_views);
            ActiveViews = new ViewsCollection(_activeViews);
        }

        public string Name { get; }

        public IRegionManager RegionManager { get; }

        public IViewsCollection Views { get; }

        public IViewsCollection ActiveViews { get; }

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
            if (_views.Contains(view))
            {
                throw new InvalidOperationException("The view is already in region " + Name + ".");
            }
            if (viewName != null && _named.ContainsKey(viewName))
            {
                throw new InvalidOperationException("Region " + Name + " already has a view named " + viewName + ".");
            }
            _views.Add(view);
            if (viewName != null)
            {
                _named[viewName] = view;
            }
            // In Prism, activation depends on the host's region adapter, and under an ItemsControl
            // every added view stays active. This stub handles every region the same way, whatever
            // hosts it.
            if (_activeViews.Count == 0)
            {
                Activate(view);
            }
            else
            {
                UpdateHost();
            }
            return RegionManager;
        }

        public void Remove(object view)
        {
            if (!_views.Contains(view))
            {
                throw new ArgumentException("The view is not in region " + Name + ".", nameof(view));
            }
            _activeViews.Remove(view);
            _views.Remove(view);
            foreach (string key in _named.Where(p => ReferenceEquals(p.Value, view)).Select(p => p.Key).ToList())
            {
                _named.Remove(key);
            }
            UpdateHost();
        }

        public void Activate(object view)
        {
            if (!_views.Contains(view))
            {
                throw new ArgumentException("The view is not in region " + Name + ".", nameof(view));
            }
            foreach (object other in _activeViews.Where(v => !ReferenceEquals(v, view)).ToList())
            {
                _activeViews.Remove(other);
            }
            if (!_activeViews.Contains(view))
            {
                _activeViews.Add(view);
            }
            UpdateHost();
        }

        public void Deactivate(object view)
        {
            _activeViews.Remove(view);
            UpdateHost();
        }

        public object GetView(string viewName)
        {
            object view;
            // A null name gives null here. Prism's GetView throws an ArgumentException for a null
            // or empty name.
            return viewName != null && _named.TryGetValue(viewName, out view) ? view : null;
        }

        internal void AttachHost(DependencyObject host)
        {
            _host = host;
            UpdateHost();
        }

        private void UpdateHost()
        {
            object active = _activeViews.FirstOrDefault();
            // Hosts of any other type are left untouched here. Prism throws when no region adapter
            // is mapped for the host's type.
            switch (_host)
            {
                case ContentControl content:
                    // Any earlier content is replaced here. Prism's ContentControl adapter throws
                    // when the control already has content.
                    content.Content = active;
                    break;
                case ItemsControl items:
                    if (!ReferenceEquals(items.ItemsSource, _views))
                    {
                        // An existing ItemsSource is replaced here. Prism's ItemsControl adapter
                        // throws when ItemsSource is already set.
                        items.ItemsSource = _views;
                    }
                    if (items is Selector selector)
                    {
                        // Selection flows only from the region to the selector. Prism's Selector
                        // adapter also activates the view a user selects.
                        selector.SelectedItem = active;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Keeps the regions by name (a region is made the first time its name is asked for) and the
    /// views registered for each name, which go into the region when it is made, or at once if
    /// it exists.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnHostPropertyChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, OnHostPropertyChanged));

        private static readonly List<WeakReference> PendingHosts = new List<WeakReference>();

        private readonly IContainerExtension _container;
        private readonly Dictionary<string, List<Func<object>>> _registry = new Dictionary<string, List<Func<object>>>();

        public RegionManager(IContainerExtension container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
            Regions = new RegionCollection(this);
        }

        public IRegionCollection Regions { get; }

        public IRegionManager AddToRegion(string regionName, object view)
        {
            return Regions[regionName].Add(view);
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (viewType == null)
            {
                throw new ArgumentNullException(nameof(viewType));
            }
            return RegisterViewWithRegion(regionName, () => _container.Resolve(viewType));
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            if (getContentDelegate == null)
            {
                throw new ArgumentNullException(nameof(getContentDelegate));
            }
            List<Func<object>> list;
            if (!_registry.TryGetValue(regionName, out list))
            {
                list = new List<Func<object>>();
                _registry[regionName] = list;
            }
            list.Add(getContentDelegate);
            if (Regions.ContainsRegionWithName(regionName))
            {
                Regions[regionName].Add(getContentDelegate());
            }
            return this;
        }

        /// <summary>
        /// Activates in the region the view whose type is named by <paramref name="source"/> (the
        /// part before any '?'), or else makes the view registered for navigation under that name
        /// and adds it. When there is neither, nothing changes.
        /// </summary>
        public void RequestNavigate(string regionName, string source)
        {
            IRegion region = Regions[regionName];
            // The query after '?' is dropped. Prism hands it to the target view as navigation
            // parameters.
            string target = (source ?? string.Empty).Split('?')[0];
            object view = region.GetView(target)
                          ?? region.Views.FirstOrDefault(v => v.GetType().Name == target || v.GetType().FullName == target);
            if (view == null)
            {
                if (!_container.IsRegistered(typeof(object), target))
                {
                    Trace.WriteLine("Navigation in region " + regionName + " failed: no view is registered as " + target + ".");
                    return;
                }
                view = _container.Resolve(typeof(object), target);
                if (region.Views.Contains(view))
                {
                    region.Activate(view);
                    return;
                }
                region.Add(view, target);
            }
            // Unlike Prism's navigation service, this stub runs no INavigationAware or
            // IConfirmNavigationRequest callbacks and makes no journal entry.
            region.Activate(view);
        }

        private void Populate(Region region)
        {
            List<Func<object>> list;
            if (_registry.TryGetValue(region.Name, out list))
            {
                foreach (Func<object> make in list.ToList())
                {
                    region.Add(make());
                }
            }
        }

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

        /// <summary>Connects each control named as a region host to its region, where a region manager reaches it.</summary>
        public static void UpdateRegions()
        {
            List<DependencyObject> hosts;
            lock (PendingHosts)
            {
                PendingHosts.RemoveAll(w => !w.IsAlive);
                hosts = PendingHosts.Select(w => w.Target as DependencyObject).Where(h => h != null).ToList();
            }
            foreach (DependencyObject host in hosts)
            {
                TryAttach(host);
            }
        }

        private static void OnHostPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (GetRegionName(d) == null)
            {
                return;
            }
            lock (PendingHosts)
            {
                if (!PendingHosts.Any(w => ReferenceEquals(w.Target, d)))
                {
                    PendingHosts.Add(new WeakReference(d));
                    if (d is FrameworkElement element)
                    {
                        element.Loaded += (sender, args) => TryAttach((DependencyObject)sender);
                    }
                }
            }
            TryAttach(d);
        }

        private static void TryAttach(DependencyObject host)
        {
            string name = GetRegionName(host);
            if (name == null || !(GetRegionManager(host) is RegionManager manager))
            {
                return;
            }
            if (manager.Regions[name] is Region region)
            {
                region.AttachHost(host);
            }
            lock (PendingHosts)
            {
                PendingHosts.RemoveAll(w => !w.IsAlive || ReferenceEquals(w.Target, host));
            }
        }

        private sealed class RegionCollection : IRegionCollection
        {
            private readonly RegionManager _manager;
            private readonly Dictionary<string, IRegion> _regions = new Dictionary<string, IRegion>();

            public RegionCollection(RegionManager manager)
            {
                _manager = manager;
            }

            public IRegion this[string regionName]
            {
                get
                {
                    if (regionName == null)
                    {
                        throw new ArgumentNullException(nameof(regionName));
                    }
                    IRegion region;
                    // An unknown name makes a new, populated region. Prism's region collection
                    // throws KeyNotFoundException for a region it does not contain.
                    if (!_regions.TryGetValue(regionName, out region))
                    {
                        var made = new Region(regionName, _manager);
                        _regions[regionName] = made;
                        _manager.Populate(made);
                        region = made;
                    }
                    return region;
                }
            }

            public bool ContainsRegionWithName(string regionName)
            {
                return _regions.ContainsKey(regionName);
            }

            public IEnumerator<IRegion> GetEnumerator()
            {
                return _regions.Values.ToList().GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
