/*
 * Dialog body that creates its own DialogViewModel and sets it as DataContext, so callers fill
 * Content and DialogType through ViewModel.
 */
using System.Windows.Controls;

namespace DorriRo.Control.Dialog
{
    /// <summary>
    /// TipDialogView.xaml 的交互逻辑
    /// </summary>
    public partial class TipDialogView : UserControl
    {
        public DialogViewModel ViewModel { get; set; }
        public TipDialogView()
        {
            InitializeComponent();
            this.ViewModel = new DialogViewModel();
            this.DataContext = ViewModel;
        }
    }
}
