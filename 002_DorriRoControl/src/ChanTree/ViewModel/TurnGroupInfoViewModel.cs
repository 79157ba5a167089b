/*
 * Builds a flat list of group nodes to choose a parent group from. SetTurnNodesInfo walks the
 * group tree depth-first. It keeps groups whose TreeType is 0 and whose UserID matches the cached
 * current user, and appends copies that carry only ID and Name, prefixed with "--" per nesting
 * level. A filtered-out group's subgroups are skipped with it. SetSelectItem then picks one node
 * by ID.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DorriRo.Core.ViewModels;
using DorriRo.DataCache;
using DorriRo.Model;
using DorriRo.Model.Video;

namespace DorriRo.Control.ChanTree.ViewModel
{
    public class TurnGroupInfoViewModel : ViewModelBase
    {
        ObservableCollection<GroupTurn> _childGroupList = new ObservableCollection<GroupTurn>();
        public ObservableCollection<GroupTurn> ChildGroupList
        {
            get
            {
                return _childGroupList;
            }
            set
            {
                SetProperty(ref _childGroupList, value);
            }
        }

        private string groupName;
        public string GroupName
        {
            get
            {
                return groupName;
            }
            set
            {
                SetProperty(ref groupName, value);
            }
        }

        /// <summary>
        /// Filled by SetTurnNodesInfo, which only appends; nothing here clears it, so a second call
        /// adds the nodes again.
        /// </summary>
        List<GroupTurn> turnnodes = new List<GroupTurn>();
        public List<GroupTurn> TurnNodes
        {
            get
            {
                
                return turnnodes;
            }
            set
            {
                SetProperty(ref turnnodes, value);
            }
        }

        private GroupTurn selectTurn;
        public GroupTurn SelectTurn
        {
            get
            {
                return selectTurn;
            }
            set
            {
                SetProperty(ref selectTurn, value);
            }
        }

        public void SetSelectItem(int parentId)
        {
            // Assigns the field, so no change notification is raised for SelectTurn; the result is
            // null when no node has the ID.
            selectTurn = turnnodes?.FirstOrDefault(x => x.ID == parentId);
        }




        public void SetTurnNodesInfo(List<GroupTurn> turnNodes)
        {
            if (turnNodes != null)
            {
                // Example: root A, with child B, with child C, gives the names A, --B, ----C in
                // that order.
                turnNodes.FindAll(x => x.TreeType == 0 && x.UserID == UserCache.User.User_ID).ForEach(t =>
                {
                    turnnodes.Add(new GroupTurn() { ID = t.ID, Name = t.Name });
                    if (t.ChildGroup.Count > 0)
                    {
                        AddGroupTurn("--", t.ChildGroup.ToList());
                    }
                });
            }
        }

        /// <summary>
        /// spaceStr grows by "--" at each level of recursion, so indentation shows depth in a flat
        /// list.
        /// </summary>
        private void AddGroupTurn(string spaceStr, List<GroupTurn> childGroup)
        {
            if (childGroup != null)
            {
                childGroup.FindAll(x => x.TreeType == 0 && x.UserID == UserCache.User.User_ID).ForEach(t =>
                {
                    turnnodes.Add(new GroupTurn() { ID = t.ID, Name = spaceStr + t.Name });
                    if (t.ChildGroup.Count > 0)
                    {
                        AddGroupTurn(spaceStr + "--", t.ChildGroup.ToList());
                    }
                });
            }
        }
    }
}
