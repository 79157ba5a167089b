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
    /// Adds a tour of the logged-in user to a patrol group, or edits the tour it is given: its
    /// name and group.
    /// </summary>
    public partial class TurnGroupSort : Window
    {
        private readonly GroupTurn groupTurn;

        private TurnGroupSortViewModel viewModel;

        public TurnGroupSort()
            : this(null)
        {
        }

        public TurnGroupSort(GroupTurn groupTurn)
        {
            InitializeComponent();
            this.groupTurn = groupTurn;
        }

        public void Init(TurnGroupSortViewModel viewModel)
        {
            this.viewModel = viewModel;
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Saves the tour to the platform data, asks for the patrol tree to be reloaded and
        /// closes; a blank name saves nothing.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(viewModel.GroupName))
            {
                return;
            }
            GroupTurn turn = groupTurn ?? new GroupTurn() { TreeType = 1, UserID = UserCache.User.User_ID };
            turn.Name = viewModel.GroupName;
            turn.ParentID = viewModel.SelectTurn == null ? 0 : viewModel.SelectTurn.ID;
            if (ChannelDal.Instance.SaveGroupTurn(turn))
            {
                EventDataContext argTurn = new EventDataContext();
                argTurn.Code = MsgType.ReloadChanTurn;
                argTurn.SourceModule = "MainModule";
                SysStaticCache.EventAggregator.GetEvent<ContainerToModuleEvent>().Publish(argTurn);
                Close();
            }
        }
    }
}
