/*
 * Static helpers that work on trees of ChanGroupInfo, where each group holds child groups in
 * ChildNode and channels in ChannelNode. FindGroupForGroupID and DeleteNotOnLineChannel walk a
 * list passed in by the caller. ExpandChanCroup and CollectAllChanCroup change IsExpanded on the
 * groups held in ChannelCache. Expanding a group walks up the ParentID chain through the cache
 * lookup, while collapsing walks down from ChannelCache.ListGroup.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Practices.Prism.Commands;
using DorriRo.Core.UtilityMethod;
using DorriRo.DataCache;
using DorriRo.Log;
using DorriRo.Model.Video;
using Application = System.Windows.Application;
using DragDropEffects = System.Windows.DragDropEffects;
using Size = System.Windows.Size;
using TreeView = System.Windows.Controls.TreeView;
using TreeViewItem = System.Windows.Controls.TreeViewItem;
using DorriRo.Dal;

namespace DorriRo.Control.ChanTree
{
    public class ChannelTreeCommandMethod
    {

        /// <summary>
        /// 通过组连表ID来找到Info
        /// 根据组ChanGroupID查找树中的一个组；找不到时返回 null
        /// </summary>
        /// <param name="infoList">组成员信息</param>
        /// <param name="layerID">组连表ID</param>
        /// <returns>组成员信息</returns>
        public static ChanGroupInfo FindGroupForGroupID(
            List<ChanGroupInfo> infoList, int layerID)
        {
            // Stays null and is returned as is when the list is empty or no group at any depth has
            // a matching ID.
            ChanGroupInfo group = null;
            if (infoList.Count > 0)
            {
                // Searches the whole current level before descending, so a match here wins over
                // any match deeper down.
                for (int i = 0; i < infoList.Count; i++)
                {
                    if (infoList[i].ID == layerID)
                    {
                        group = infoList[i];
                        break;
                    }
                }
                if (group != null)
                {
                    return group;
                }
                // Descends into child subtrees in list order and stops at the first one that
                // yields a match. For example, if groups A and B each contain ID 9 below them, the
                // match under A is returned.
                for (int i = 0; i < infoList.Count; i++)
                {
                    if (infoList[i].ChildNode.Count > 0)
                    {
                        group = FindGroupForGroupID(
                            infoList[i].ChildNode, layerID);
                        if (group != null)
                        {
                            break;
                        }
                    }
                }
            }
            return group;
        }

        /// <summary>
        /// 遍历实时浏览树，找出未上线的摄像机，并将其全部删除掉
        /// 目的： 实时浏览树初始总是显示未上线摄像机，要把它在树中删掉
        /// </summary>
        public static List<ChanGroupInfo> DeleteNotOnLineChannel(List<ChanGroupInfo> infoList)
        {
            // Removes channels from the caller's lists in place and returns the same list it was
            // given, so existing references see the pruned tree.
            for (int i = 0; i < infoList.Count; i++)
            {
                var info = infoList[i];
                if (info.ChannelNode != null && info.ChannelNode.Count > 0)
                {
                    for (int k = 0; k < info.ChannelNode.Count; k++)
                    {
                        if (!info.ChannelNode[k].IsOnline)
                        {
                            info.ChannelNode.Remove(info.ChannelNode[k]);
                            // Removal shifts the next channel into slot k, so k is stepped back to
                            // check that slot again. For example, removing index 2 of 5 moves the
                            // old index 3 to index 2.
                            k--;
                        }
                    }
                }
                if (info.ChildNode != null && info.ChildNode.Count > 0)
                {
                    DeleteNotOnLineChannel(info.ChildNode);
                }
            }
            return infoList;
        }

        /// <summary>
        /// 主要用来定位树结构的一个选中状态 
        /// 通过参数groupId将树展开到改节点上
        /// </summary>
        /// <param name="groupId">组ID</param>
        public static void ExpandChanCroup(int groupId)
        {
            // Marks the group itself and then each ancestor as expanded, one recursion per
            // ParentID. It stops when the cache lookup returns null for a parent ID.
            ChanGroupInfo chanGroup = ChannelCache.FindChanGroupByGroupId(groupId);
            if (chanGroup != null)
            {
                chanGroup.IsExpanded = true;
                ExpandChanCroup(chanGroup.ParentID);
            }
        }

        /// <summary>
        /// 主要用来定位树结构的一个选中状态 
        /// 回收组树节点操作
        /// </summary>
        public static void CollectAllChanCroup()
        {
            // Root groups are kept expanded and the next three levels are collapsed; groups deeper
            // than the fourth level keep whatever IsExpanded they had.
            foreach (ChanGroupInfo rootNode in ChannelCache.ListGroup)
            {
                rootNode.IsExpanded = true;
                foreach (ChanGroupInfo lastNode in rootNode.ChildNode)
                {
                    lastNode.IsExpanded = false;
                    foreach (ChanGroupInfo LastLastNode in lastNode.ChildNode)
                    {
                        LastLastNode.IsExpanded = false;
                        foreach (ChanGroupInfo lastLastLastNode in LastLastNode.ChildNode)
                        {
                            lastLastLastNode.IsExpanded = false;
                        }
                    }
                }
            }
        }
    }
}
