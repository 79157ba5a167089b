using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DorriRo.Control.ChanTree.ViewModel;
using DorriRo.Core.UtilityMethod;
using DorriRo.DataCache;
using DorriRo.Model.Video;

namespace DorriRo.Control.ChanTree
{
    /// <summary>
    /// Adds a tour of the logged-in user to a patrol group, or edits the tour it is given: its
    /// name, group and cameras in their order.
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
            if (groupTurn != null)
            {
                viewModel.ChannelList = new ObservableCollection<ChannelInfo>(groupTurn.ChannelNode);
            }
            this.DataContext = viewModel;
        }

        /// <summary>
        /// A camera dragged from a tree goes in before the camera it is dropped on, or last; one
        /// already listed moves there.
        /// </summary>
        private void LstChannel_Drop(object sender, DragEventArgs e)
        {
            ChannelInfo chan = e.Data.GetData(typeof(ChannelInfo)) as ChannelInfo;
            if (chan == null)
            {
                return;
            }
            ListBoxItem item = CommonMethod.VisualUpwardSearch<ListBoxItem>(e.OriginalSource as DependencyObject) as ListBoxItem;
            int index = item == null ? viewModel.ChannelList.Count : lstChannel.ItemContainerGenerator.IndexFromContainer(item);
            ChannelInfo listed = viewModel.ChannelList.FirstOrDefault(c => c.ChanID == chan.ChanID);
            if (listed != null)
            {
                if (viewModel.ChannelList.IndexOf(listed) < index)
                {
                    index--;
                }
                viewModel.ChannelList.Remove(listed);
            }
            viewModel.ChannelList.Insert(index, chan);
        }

        /// <summary>
        /// Saves the tour with its cameras to the platform data, asks for the patrol tree to be reloaded and
        /// closes; a blank name saves nothing.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(viewModel.GroupName))
            {
                return;
            }
            GroupTurn turn = groupTurn ?? new GroupTurn() { TreeType = 1, UserID = UserCache.User.User_ID };
            turn.ChannelNode = viewModel.ChannelList.ToList();
            TurnGroupInfo.Save(this, turn, viewModel.GroupName, viewModel.SelectTurn);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
