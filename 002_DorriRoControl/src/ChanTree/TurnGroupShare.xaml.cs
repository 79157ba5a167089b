using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DorriRo.Core.Events;
using DorriRo.Dal;
using DorriRo.DataCache;
using DorriRo.Model.Dal;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;

namespace DorriRo.Control.ChanTree
{
    /// <summary>
    /// Shares a patrol group with the users checked in the organisation tree.
    /// </summary>
    public partial class TurnGroupShare : Window
    {
        private GroupTurn groupTurn;

        public TurnGroupShare()
        {
            InitializeComponent();
        }

        public void Init(GroupTurn groupTurn)
        {
            this.groupTurn = groupTurn;
            txtGroupName.Text = groupTurn.Name;
            userTree.viewModel.Load(UserCache.ListOrganization, true);
        }

        /// <summary>
        /// Gives each checked user a copy of the group, asks for the patrol tree to be reloaded
        /// and closes; with no user checked nothing is shared.
        /// </summary>
        private void BtnShare_Click(object sender, RoutedEventArgs e)
        {
            List<UserInfo> users = userTree.GetCheckedUser();
            if (users.Count == 0)
            {
                return;
            }
            if (ChannelDal.Instance.ShareGroupTurn(groupTurn.ID, users.Select(u => u.User_ID).ToList()))
            {
                EventDataContext argTurn = new EventDataContext();
                argTurn.Code = MsgType.ReloadChanTurn;
                argTurn.SourceModule = "MainModule";
                SysStaticCache.EventAggregator.GetEvent<ContainerToModuleEvent>().Publish(argTurn);
                Close();
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
