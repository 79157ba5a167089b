/*
 * Plain dialog body used by DialogHelper; it creates its own DialogViewModel and makes it the
 * DataContext so XAML bindings resolve against it.
 */
using System.Windows.Controls;

namespace DorriRo.Control.Dialog
{
    /// <summary>
    /// DialogView.xaml 的交互逻辑
    /// </summary>
    public partial class DialogView : UserControl
    {
        public DialogViewModel ViewModel { get; set; }
        public DialogView()
        {
            InitializeComponent();
            this.ViewModel = new DialogViewModel();
            this.DataContext = ViewModel;
        }
    }
}
