// Stand-in for Prism (not served here): the AddToRegion extension of IRegionManager.
using System;
using System.Windows.Controls;

namespace Prism.Regions
{
    public static class RegionManagerExtensions
    {
        /// <summary>
        /// Shows view in the ContentControl registered under regionName by setting its Content.
        /// Call it on that control's thread. Throws when no region has that name.
        /// </summary>
        public static IRegionManager AddToRegion(this IRegionManager regionManager, string regionName, object view)
        {
            if (regionManager == null)
            {
                throw new ArgumentNullException(nameof(regionManager));
            }

            ContentControl host = RegionManager.FindHost(regionName);
            if (host == null)
            {
                throw new InvalidOperationException("No region named '" + regionName + "' is registered.");
            }

            host.Content = view;
            return regionManager;
        }
    }
}
