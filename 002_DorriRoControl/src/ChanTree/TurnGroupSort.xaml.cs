using System.Windows;
using DorriRo.Control.ChanTree.ViewModel;
using DorriRo.DataCache;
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
            TurnGroupInfo.Save(this, groupTurn ?? new GroupTurn() { TreeType = 1, UserID = UserCache.User.User_ID }, viewModel.GroupName, viewModel.SelectTurn);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
