using System.Windows;
using DorriRo.Control.ChanTree.ViewModel;
using DorriRo.Core.Events;
using DorriRo.Dal;
using DorriRo.DataCache;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;

namespace DorriRo.Control.ChanTree
{
    /// <summary>
    /// Adds a patrol group (directory) of the logged-in user, or edits the one it is given: its
    /// name and parent group.
    /// </summary>
    public partial class TurnGroupInfo : Window
    {
        private readonly GroupTurn groupTurn;

        private TurnGroupInfoViewModel viewModel;

        public TurnGroupInfo()
            : this(null)
        {
        }

        public TurnGroupInfo(GroupTurn groupTurn)
        {
            InitializeComponent();
            this.groupTurn = groupTurn;
        }

        public void Init(TurnGroupInfoViewModel viewModel)
        {
            this.viewModel = viewModel;
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Saves the group to the platform data, asks for the patrol tree to be reloaded and
        /// closes; a blank name saves nothing.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(viewModel.GroupName))
            {
                return;
            }
            Save(this, groupTurn ?? new GroupTurn() { TreeType = 0, UserID = UserCache.User.User_ID }, viewModel.GroupName, viewModel.SelectTurn);
        }

        /// <summary>
        /// Gives the group or tour its name and parent, saves it and, when saved, asks for the
        /// patrol tree to be reloaded and closes the window.
        /// </summary>
        internal static void Save(Window window, GroupTurn turn, string name, GroupTurn parent)
        {
            turn.Name = name;
            turn.ParentID = parent == null ? 0 : parent.ID;
            if (ChannelDal.Instance.SaveGroupTurn(turn))
            {
                EventDataContext argTurn = new EventDataContext();
                argTurn.Code = MsgType.ReloadChanTurn;
                argTurn.SourceModule = "MainModule";
                SysStaticCache.EventAggregator.GetEvent<ContainerToModuleEvent>().Publish(argTurn);
                window.Close();
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
