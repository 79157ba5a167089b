/*
 * Hosts a dialog body bound to its own DialogViewModel and forwards button clicks to the OK and
 * Cancel delegates, so an owner such as a window decides what confirming or cancelling does; two
 * of the three button handlers raise OK.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DorriRo.Control.Dialog
{
    /// <summary>
    /// CustomDialogView.xaml 的交互逻辑
    /// </summary>
    public partial class CustomDialogView : UserControl
    {
        public DialogViewModel ViewModel { get; set; }
        public Action OK;
        public Action Cancel;
        public CustomDialogView()
        {
            InitializeComponent();
            this.ViewModel = new DialogViewModel();
            this.DataContext = ViewModel;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            OK?.Invoke();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Cancel?.Invoke();
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            OK?.Invoke();
        }
    }
}
