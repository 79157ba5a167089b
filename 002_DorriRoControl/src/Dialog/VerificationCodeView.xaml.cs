/*
 * Runs a six-digit SMS login check inside the root dialog host. Loading the view generates a code,
 * texts it to the current user's 11-character phone number and starts a sixty-second resend
 * countdown. Typed digits are compared with the generated code, and a match sets IsSuccess, which
 * DialogHelper.ShowCodeViewAsync reads when the host closes. State is shared between the UI thread
 * and a background countdown task that writes to controls only through the Dispatcher.
 */
using MaterialDesignThemes.Wpf;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DorriRo.Core.UtilityMethod;
using DorriRo.DataCache;
using DorriRo.Dal;
using DorriRo.Log;

namespace DorriRo.Control.Dialog
{
    /// <summary>
    /// VerificationCodeView.xaml 的交互逻辑
    /// </summary>
    public partial class VerificationCodeView : UserControl
    {
        public bool IsSuccess { get; private set; }
        /// <summary>
        /// Starts at 1 and grows by one per send; the current number is written into each message
        /// beside the code.
        /// </summary>
        int sendMsgIndex = 1;

        bool IsHasMobileNo = false;//是否拿到推送消息的手机号码
        public VerificationCodeView()
        {
            InitializeComponent();
            // A code is sent on every Loaded event, so adding the same instance to the visual tree
            // again sends another message.
            this.Loaded += (sender, e) => 
            {
                SendCodeSms();
            };
        }
        string code;
        string vCode;
        private void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            code = txtCode.Text;
            // The dialog closes on its own once the sixth digit makes the text equal the sent
            // code; any other length waits for the button.
            if (code.Length ==6)
            {
                if (MatchCode(code))
                {
                    DialogHost.CloseDialogCommand.Execute(null, null);
                }
            }
        }

        private void textBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(e.Text, "^\\d+$"))
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!IsHasMobileNo)
            {
                DialogHost.CloseDialogCommand.Execute(null, null);
            }
            if (MatchCode(code))
            {
                DialogHost.CloseDialogCommand.Execute(code ?? "", null);
            }
            else
            {
                this.txtTip.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private bool MatchCode(string code)
        {
            // Both sides must be non-empty, so an unset code or empty text never matches; once
            // true, IsSuccess stays set for the life of the view.
            if (code == vCode && !string.IsNullOrEmpty( code) && !string.IsNullOrEmpty( vCode))
            {
                IsSuccess = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 发送验证码短信
        /// </summary>
        void SendCodeSms()
        {
            // Each send replaces vCode, so a code from an earlier message stops matching.
            vCode = EncodeHelper.GetRandomCode(6);

            string msg = string.Format("动态密码：{0}，序号：{1}，用途：用户登录，切勿泄露！", vCode, this.sendMsgIndex);
            SendSms(msg);
            sendMsgIndex++;
            btnResend.IsEnabled = false;
            WaitEnableResendSms();
        }

        private void SendSms(string msg)
        {
            string mobilePhone = string.Empty;
            // The cellular number is preferred; the office number is used only when the cellular
            // one is missing or not exactly 11 characters long.
            if (!string.IsNullOrEmpty(UserCache.User.Cellular_Phone) && UserCache.User.Cellular_Phone.Length == 11)
            {
                mobilePhone = UserCache.User.Cellular_Phone;
            }
            else if (!string.IsNullOrEmpty(UserCache.User.Office_Phone) && UserCache.User.Office_Phone.Length == 11)
            {
                mobilePhone = UserCache.User.Office_Phone;
            }
            if (mobilePhone.Length == 11)
            {
                IsHasMobileNo = true;
                WebAPIDal.Instance.SendMessageCallToAlaramUser(mobilePhone, msg);
                Logger.Add("发送短信", mobilePhone);
            }
            else
            {
                // With no usable number, the resend button is disabled, and the end of the
                // countdown keeps it disabled as well.
                IsHasMobileNo = false;
                this.txtTip.Text = "请联系管理员绑定手机号码！";
                this.txtTip.Visibility = System.Windows.Visibility.Visible;
                btnResend.IsEnabled = false;
            }
        }

        private void ImageButton_Click(object sender, RoutedEventArgs e)
        {
            SendCodeSms();
        }

        private void WaitEnableResendSms()
        {
            // The countdown sleeps on a background task so the UI stays responsive; every control
            // update goes through Dispatcher.Invoke because the controls belong to the UI thread.
            Task.Factory.StartNew(() =>
            {
                int count = 0;
                while (count < 60)
                {
                    count++;
                    this.Dispatcher.Invoke(() =>
                    {
                        // count is already 1 on the first pass, so the label shows 59 down to 0
                        // over about sixty seconds.
                        this.txtResend.Text = $"重新获取({60 - count})";
                    });
                    Thread.Sleep(1000);
                }

                this.Dispatcher.Invoke(() =>
                {
                    // Without a bound phone number there is nothing to resend to.
                    btnResend.IsEnabled = IsHasMobileNo;
                    txtResend.Text = "重新获取";
                });
            });
        }

    }
}
