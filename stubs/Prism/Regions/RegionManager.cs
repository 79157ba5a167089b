// Stand-in for Prism (not served here): RegionManager and its RegionName attached property (uses WPF).
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Prism.Regions
{
    /// <summary>
    /// A region is a ContentControl on which the host set RegionManager.RegionName; the name goes
    /// into one process-wide registry, which every RegionManager reads.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        private static readonly Dictionary<string, ContentControl> hosts = new Dictionary<string, ContentControl>();

        public RegionManager()
        {
            Regions = new RegionCollection();
        }

        public IRegionCollection Regions { get; }

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        internal static ContentControl FindHost(string regionName)
        {
            if (regionName == null)
            {
                return null;
            }

            lock (hosts)
            {
                hosts.TryGetValue(regionName, out ContentControl host);
                return host;
            }
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ContentControl host))
            {
                return;
            }

            lock (hosts)
            {
                if (e.OldValue is string oldName && hosts.TryGetValue(oldName, out ContentControl oldHost) && oldHost == host)
                {
                    hosts.Remove(oldName);
                }

                if (e.NewValue is string newName && newName.Length > 0)
                {
                    // A repeated name replaces the earlier host here, where Prism throws on a
                    // duplicate region name.
                    hosts[newName] = host;
                }
            }
        }

        private sealed class RegionCollection : IRegionCollection
        {
            public bool ContainsRegionWithName(string regionName)
            {
                return FindHost(regionName) != null;
            }
        }
    }
}
