/*
 * Holds a dialog's text and its derived appearance. Setting DialogType reruns Init, which switches
 * between the question and info button sets and picks the icon name and brush. Content and the
 * derived properties raise change notifications through SetProperty, while DialogType itself does
 * not.
 */
using System.Windows;
using System.Windows.Media;
using DorriRo.Core.ViewModels;
using DorriRo.Model.Common;

namespace DorriRo.Control.Dialog
{
    public class DialogViewModel : ViewModelBase
    {
        public DialogViewModel()
        {
            // Init looks up brushes through Application.Current, so construction needs a running
            // application whose resources define PrimaryHueMidForegroundBrush and, for errors,
            // RedBrush.
            this.dialogType = DialogType.Info;
            Init();
        }

        private bool infoButtonVisible;
        private bool questionButtonVisible;
        public bool InfoButtonVisible
        {
            get { return infoButtonVisible; }
            set { SetProperty(ref this.infoButtonVisible, value,nameof(InfoButtonVisible)); }
        }

        public bool QuestionButtonVisible
        {
            get { return questionButtonVisible; }
            set { SetProperty(ref this.questionButtonVisible, value, nameof(QuestionButtonVisible)); }
        }

        private string content;
        public string Content
        {
            get { return content; }
            set { SetProperty(ref this.content, value,nameof(Content)); }
        }

        private string iconKind = "WarningCircle";

        public string IconKind
        {
            get { return iconKind; }
            set { SetProperty(ref this.iconKind, value, nameof(IconKind)); }
        }

        private SolidColorBrush iconBrush;

        public SolidColorBrush IconBrush
        {
            get
            {
                return iconBrush;
            }
            set
            {
                SetProperty(ref this.iconBrush, value, nameof(IconBrush));
            }
        }
        private DialogType dialogType;

        public DialogType DialogType
        {
            get { return dialogType; }
            // No change notification is raised for DialogType; views see the switch only through
            // the properties Init sets, and assigning the same value runs Init again.
            set { this.dialogType = value; Init(); }
        }

        private void Init()
        {
            // Question, YESNO and OKCancelMessageBox share the two-button layout; every other
            // type, such as Info or Error, shows the single info button.
            if (dialogType == DialogType.Question || dialogType == DialogType.YESNO || dialogType == DialogType.OKCancelMessageBox)
            {
                //按钮
                this.QuestionButtonVisible = true;
                this.InfoButtonVisible = false;
                //图标

                this.IconKind = "QuestionMarkCircle";
                this.IconBrush = (SolidColorBrush)Application.Current.FindResource("PrimaryHueMidForegroundBrush");

            }
            else
            {
                //按钮
                this.QuestionButtonVisible = false;
                this.InfoButtonVisible = true;
                //图标

                this.IconKind = "WarningCircle";
                // Only Error gets the red brush; every other non-question type uses the primary
                // foreground brush.
                if (dialogType == DialogType.Error)
                {
                    this.IconBrush = (SolidColorBrush)Application.Current.FindResource("RedBrush");
                }
                else
                {
                    this.IconBrush = (SolidColorBrush)Application.Current.FindResource("PrimaryHueMidForegroundBrush");
                }
            }
        }
    }
}
