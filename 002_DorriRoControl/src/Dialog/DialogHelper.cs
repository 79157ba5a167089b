/*
 * Static entry points that show dialogs either as a modal topmost window or inside the
 * MaterialDesign DialogHost registered as "RootDialog", which must be in the visual tree before
 * any host-based method runs. Each host-based method builds a fresh view, gives it a fixed size
 * and fills its DialogViewModel, whose DialogType setter picks buttons and icon. The async
 * variants await the host until it closes and read the outcome in the closing callback; the others
 * open the dialog and return at once, leaving CloseDialog or the view's buttons to dismiss it.
 */
using MaterialDesignThemes.Wpf;
using System.Threading.Tasks;
using DorriRo.Model.Common;

namespace DorriRo.Control.Dialog
{
    public class DialogHelper
    {
        /// <summary>
        /// Blocks until the window closes; ShowDialog returns a nullable bool, so closing without a
        /// button (null) also yields false. Passing winParent centres the window over it and makes
        /// that window its owner.
        /// </summary>
        public static bool ShowFullScreenDialog(string content, DialogType dialogType = DialogType.Info,System.Windows.Window winParent = null,double width=400,double height=200)
        {
            DialogWindow win = new DialogWindow(content, dialogType,width,height);
            if (winParent!=null)
            {
                win.Owner = winParent;
                win.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }
            if (win.ShowDialog() == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void ShowInfo(string Tip)
        {
            DialogView custDialog = new DialogView();
            custDialog.Width = 300;
            custDialog.Height = 200;
            custDialog.ViewModel.Content = Tip;
            custDialog.ViewModel.DialogType = DialogType.Info;
            // The returned task is discarded, so the call returns as soon as the dialog is opened
            // rather than when it closes.
            var obj = DialogHost.Show(custDialog, "RootDialog");
        }
        public static void ShowError(string Tip)
        {
            DialogView custDialog = new DialogView();
            custDialog.Width = 300;
            custDialog.Height = 200;
            custDialog.ViewModel.Content = Tip;
            custDialog.ViewModel.DialogType = DialogType.Error;
            var obj = DialogHost.Show(custDialog, "RootDialog");
        }
        public static void ShowQuerry(string tip)
        {
            DialogView custDialog = new DialogView();
            custDialog.Width = 300;
            custDialog.Height = 200;
            custDialog.ViewModel.Content = tip;
            custDialog.ViewModel.DialogType = DialogType.Question;
            var obj = DialogHost.Show(custDialog, "RootDialog");
        }
        public static async Task<bool> ShowQuestionAsync(string Tip)
        {
            DialogView custDialog = new DialogView();
            custDialog.Width = 300;
            custDialog.Height = 200;
            custDialog.ViewModel.Content = Tip;
            custDialog.ViewModel.DialogType = DialogType.Question;
            string dialogResult = string.Empty;
            // The closing callback runs before the awaited task completes, so dialogResult is
            // already set when it is compared below.
            var result = await DialogHost.Show(custDialog, "RootDialog", null, (sender, args) =>
            {
                if (args.Parameter != null)
                {
                    dialogResult = args.Parameter.ToString();
                }
            });

            // Only a close parameter whose text is exactly "Yes" counts as confirmation; a null
            // parameter, any other text, or closing from outside all return false.
            if (dialogResult == "Yes")
            {
                return true;
            }
            return false;
        }

        public static async Task<bool> ShowInfoAsync(string Tip)
        {
            DialogView custDialog = new DialogView();
            custDialog.Width = 300;
            custDialog.Height = 200;
            custDialog.ViewModel.Content = Tip;
            custDialog.ViewModel.DialogType = DialogType.Info;
            string dialogResult = string.Empty;
            var result = await DialogHost.Show(custDialog, "RootDialog", null, (sender, args) =>
            {
                if (args.Parameter != null)
                {
                    dialogResult = args.Parameter.ToString();
                }
            });
            // Returns true whatever parameter closed the dialog, so awaiting this only waits for
            // dismissal.
            return true;
        }
        public static void ShowLoading(string Tip)
        {
            LoadingDialogView loadingDialog = new LoadingDialogView();
            loadingDialog.Width = 200;
            loadingDialog.Height = 100;
            loadingDialog.ViewModel.Content = Tip;
            var obj = DialogHost.Show(loadingDialog, "RootDialog");
        }

        public static void CloseDialog()
        {
            // With a null target, the routed command starts from the element holding keyboard
            // focus, so it reaches a DialogHost only when focus lies inside one.
            DialogHost.CloseDialogCommand.Execute(null, null);
        }

        private static void ClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
        }
        /// <summary>
        /// 显示验证视图
        /// </summary>
        /// <returns>true表示验证码验证通过</returns>
        public static async Task<bool> ShowCodeViewAsync()
        {
            VerificationCodeView custDialog = new VerificationCodeView();
            custDialog.Width = 410;
            custDialog.Height = 407;
            bool isMatch = false;
            // IsSuccess is read when the host closes, so closing by any path reports whether
            // MatchCode succeeded at least once for this view.
            var result = await DialogHost.Show(custDialog, "RootDialog", null, (sender, args) =>
            {
                isMatch = custDialog.IsSuccess;
            });
            return isMatch;
        }

    }
}
