/*
 * Wraps a CustomDialogView named dialog in a topmost window. Its OK and Cancel delegates set
 * DialogResult to true or false and close the window, which is what makes ShowDialog in
 * DialogHelper return that value.
 */
using System.Windows;
using DorriRo.Model.Common;

namespace DorriRo.Control.Dialog
{
    /// <summary>
    /// DialogWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DialogWindow : Window
    {
        public DialogWindow(string tip, DialogType dialogType = DialogType.Info, double width = 400, double height = 200)
        {
            InitializeComponent();
            Topmost = true;
            this.dialog.ViewModel.DialogType = dialogType;
            this.dialog.Width = width;
            this.dialog.Height = height;
            this.dialog.ViewModel.Content = tip;
            this.dialog.OK += () =>
            {
                this.DialogResult = true;
                this.Close();
            };
            this.dialog.Cancel += () =>
            {
                this.DialogResult = false;
                this.Close();
            };
        }
    }
}
