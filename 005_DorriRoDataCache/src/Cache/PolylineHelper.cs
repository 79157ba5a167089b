using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DorriRo.DataCache
{
    /// <summary>
    /// Hit tests on drawn marker shapes.
    /// </summary>
    public static class PolylineHelper
    {
        /// <summary>
        /// True when (x, y) lies inside the polygon of the points; the same ray casting as the
        /// map's area search.
        /// </summary>
        public static bool PointInPolygon(double x, double y, List<Point> polygon)
        {
            return MapCache.PointInPolygon(x, y, polygon.Select(p => new[] { p.X, p.Y }).ToList());
        }
    }
}
