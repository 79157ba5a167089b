/*
 * Holds a group name, a channel collection and a flattened list of group nodes for choosing a
 * group. SetTurnNodesInfo walks the group tree depth-first. It keeps only groups with TreeType 0
 * that belong to the cached current user, and appends ID-and-Name copies indented with "--" per
 * level. A skipped group's children are skipped too. SetSelectItem selects a node by ID.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DorriRo.Core.ViewModels;
using DorriRo.DataCache;
using DorriRo.Model;
using DorriRo.Model.Video;

namespace DorriRo.Control.ChanTree.ViewModel
{
    public class TurnGroupSortViewModel : ViewModelBase
    {
        ObservableCollection<ChannelInfo> _channelList = new ObservableCollection<ChannelInfo>();
        public ObservableCollection<ChannelInfo> ChannelList
        {
            get
            {
                return _channelList;
            }
            set
            {
                SetProperty(ref _channelList, value);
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
        /// Only appended to by SetTurnNodesInfo; repeated calls add duplicate entries.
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
            // Sets the field directly, so bindings on SelectTurn are not notified; the result is
            // null if the ID is absent.
            selectTurn = turnnodes?.FirstOrDefault(x => x.ID == parentId);
        }




        public void SetTurnNodesInfo(List<GroupTurn> turnNodes)
        {
            if (turnNodes != null)
            {
                // Example: root A holding B, which holds C, yields A, --B, ----C.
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
        /// The prefix gains "--" on each recursive step, one pair per tree level.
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
