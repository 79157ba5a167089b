/*
 * Static permission checks for marker operations, based on the current user's rights in
 * UserRightCache. Each failed check shows an error tip before returning false.
 */
using DorriRo.Control.Dialog;
using DorriRo.DataCache;
using DorriRo.Model.Sys;

namespace DorriRo.Control.Marker
{
    public class MarkertUtil
    {
        /// <summary>
        /// 检查标签修改/删除的权限
        /// </summary>
        /// <param name="markerCreateUser">标签创建者</param>
        /// <returns>true：有权限；false：无权限</returns>
        public static bool CheckMarkerDeleteOrUpdateRight(string markerCreateUser)
        {
            // The manage right allows changes to any marker. The edit right allows only markers
            // whose creator equals SysConsts.userName by exact string comparison.
            if (UserRightCache.CheckPermission(emUserRight.SYSRIGHT_MARK_MANAGE))
            {
                return true;
            }
            else if (UserRightCache.CheckPermission(emUserRight.SYSRIGHT_MARK_EDIT))
            {
                if (markerCreateUser == SysConsts.userName)
                {
                    return true;
                }
                else
                {
                    TipShowHelper.ShowTip("您不能更改其他用户创建的标签", NotificationType.Error);
                    return false;
                }
            }
            else
            {
                TipShowHelper.ShowTip("您没有标签操作权限", NotificationType.Error);
                return false;
            }
        }

        /// <summary>
        /// 检查标签添加权限
        /// </summary>
        /// <returns></returns>
        public static bool CheckMarkerAddRight()
        {
            // Adding needs either the manage right or the edit right, and no creator check
            // applies.
            if (UserRightCache.CheckPermission(emUserRight.SYSRIGHT_MARK_MANAGE))
            {
                return true;
            }
            else if (UserRightCache.CheckPermission(emUserRight.SYSRIGHT_MARK_EDIT))
            {
                return true;
            }
            else
            {
                TipShowHelper.ShowTip("您没有标签操作权限", NotificationType.Error);
                return false;
            }
        }
    }
}
