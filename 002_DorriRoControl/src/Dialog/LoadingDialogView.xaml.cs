/*
 * Loading indicator body shown by DialogHelper.ShowLoading; it binds to its own DialogViewModel,
 * whose Content carries the tip text, and DialogHelper.CloseDialog can dismiss it.
 */
using System.Windows.Controls;

namespace DorriRo.Control.Dialog
{
    /// <summary>
    /// LoadingDialogView.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingDialogView : UserControl
    {
        public DialogViewModel ViewModel { get; set; }
        public LoadingDialogView()
        {
            InitializeComponent();
            this.ViewModel = new DialogViewModel();
            this.DataContext = ViewModel;
        }
    }
}
