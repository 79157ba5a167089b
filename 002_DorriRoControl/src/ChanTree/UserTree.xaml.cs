using System.Collections.Generic;
using System.Windows.Controls;
using DorriRo.Model.Dal;

namespace DorriRo.Control.ChanTree
{
    /// <summary>
    /// UserTree.xaml 的交互逻辑
    /// </summary>
    public partial class UserTree : UserControl
    {
        public UserTreeViewModel viewModel;
        public UserTree()
        {
            InitializeComponent();
            viewModel = new UserTreeViewModel();
            this.DataContext = viewModel;
        }
        /// <summary>
        /// Passes straight through to the view model, so it can be set at any time after
        /// construction.
        /// </summary>
        public bool SingleChecked {
            get { return viewModel.SingleChecked; }
            set { viewModel.SingleChecked = value; }
        }

        public bool ShowUser
        {
            get;set;
        } = true;

        public List<UserInfo> GetCheckedUser()
        {
            return viewModel.GetCheckedUser();
        }

        public void SetUserList(string userList)
        {
            viewModel.SetUserList(userList);
        }
        /// <summary>
        /// Hands a check box click to the view model, which passes the check on to the node's
        /// children or clears the previous check.
        /// </summary>
        private void CheckBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            viewModel.CheckedCommand.Execute(e);
        }

        /// <summary>
        /// Only hides the search bar; passing true does not show it again once hidden.
        /// </summary>
        public void InitSearch(bool enable)
        {
            if (!enable)
            {
                borderText.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
