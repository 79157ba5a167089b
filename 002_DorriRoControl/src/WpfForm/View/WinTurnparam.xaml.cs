using System.Windows;
using DorriRo.Dal;
using DorriRo.Model.Video;

namespace DorriRo.Control.WpfForm.View
{
    /// <summary>
    /// Edits a tour's parameters: the seconds each of its cameras is shown.
    /// </summary>
    public partial class WinTurnparam : Window
    {
        private readonly GroupTurn groupTurn;

        public WinTurnparam(GroupTurn groupTurn)
        {
            InitializeComponent();
            this.groupTurn = groupTurn;
            txtName.Text = groupTurn.Name;
            txtInterval.Text = groupTurn.Interval.ToString();
        }

        /// <summary>
        /// Saves a whole number of seconds above zero to the platform data and closes; any other
        /// input saves nothing.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            int interval;
            if (!int.TryParse(txtInterval.Text, out interval) || interval <= 0)
            {
                return;
            }
            groupTurn.Interval = interval;
            if (ChannelDal.Instance.SaveGroupTurn(groupTurn))
            {
                Close();
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
