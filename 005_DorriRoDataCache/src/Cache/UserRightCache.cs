using DorriRo.Model.Sys;

namespace DorriRo.DataCache
{
    /// <summary>
    /// The rights of the logged-in user.
    /// </summary>
    public static class UserRightCache
    {
        /// <summary>
        /// True when the logged-in user holds the right; false with no user.
        /// </summary>
        public static bool CheckPermission(emUserRight right)
        {
            return UserCache.User != null && UserCache.User.Rights.Contains(right.ToString());
        }
    }
}
