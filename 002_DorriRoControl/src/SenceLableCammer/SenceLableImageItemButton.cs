/*
 * A camera label button. A click looks up the camera's channel by ChannNo and publishes a
 * start-play event through the shared event aggregator. Its ButtonClickCommand reports a close
 * through the static CloseItemAction, passing the DataContext as the label. Its style comes from
 * the same resource dictionary as SenceLableImageControl, and on Loaded it toggles a visual state
 * on the template's grid element.
 */
using Prism.Events;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DorriRo.Core.Events;
using DorriRo.DataCache;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;

namespace DorriRo.Control.SenceLableCammer
{
    public class SenceLableImageItemButton : Button
    {

        public static readonly DependencyProperty ButtonClickCommandProperty =
           DependencyProperty.Register("ButtonClickCommand", typeof(ICommand), typeof(SenceLableImageItemButton), new PropertyMetadata(null));

        public ICommand ButtonClickCommand
        {
            get { return (ICommand)GetValue(ButtonClickCommandProperty); }
            set { SetValue(ButtonClickCommandProperty, value); }
        }


        public static readonly DependencyProperty ChannNoProperty =
            DependencyProperty.Register("ChannNo", typeof(string), typeof(SenceLableImageItemButton), new PropertyMetadata(""));

        public string ChannNo
        {
            get { return (string)GetValue(ChannNoProperty); }
            set { SetValue(ChannNoProperty, value); }
        }

        public static readonly DependencyProperty CammerNameProperty =
           DependencyProperty.Register("CammerName", typeof(string), typeof(SenceLableImageItemButton), new PropertyMetadata(""));

        public string CammerName
        {
            get { return (string)GetValue(CammerNameProperty); }
            set { SetValue(CammerNameProperty, value); }
        }

        public static readonly DependencyProperty SelectFileNameProperty =
         DependencyProperty.Register("SelectFileName", typeof(string), typeof(SenceLableImageItemButton), new PropertyMetadata(""));

        public string SelectFileName
        {
            get { return (string)GetValue(SelectFileNameProperty); }
            set { SetValue(SelectFileNameProperty, value); }
        }


        /// <summary>
        /// Starts empty, so the first UpdateButtonState call selects ButtonState1.
        /// </summary>
        private string buttonState = string.Empty;

        /// <summary>
        /// Static, so one delegate serves every button, and each close reaches every control
        /// subscribed to it.
        /// </summary>
        public static Action<CammerNoValue>  CloseItemAction;

        public SenceLableImageItemButton()
        {

            ResourceDictionary dictionary = new ResourceDictionary();
            dictionary.Source = new Uri("pack://application:,,,/DorriRo.Control;component/SenceLableCammer/SenceLableImageButton.xaml");
            this.Style = dictionary["imageButton"] as Style;

            // Supplies a default close command when none is set by this point; its CanExecute
            // always returns true. Any value set later replaces it.
            if (this.ButtonClickCommand == null)
            {
                ButtonClickCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(CloseClick, (object arg) => { return true; });
            }

            Loaded += (sender, e) =>
            {
                //去设置对应得状态
                UpdateButtonState();
            };
        }

        /// <summary>
        /// Passes DataContext as CammerNoValue, so a DataContext of another type is sent as null.
        /// Nothing happens when no control has subscribed.
        /// </summary>
        private void CloseClick(object sender)
        {
            if (CloseItemAction != null)
            {
                CloseItemAction((this.DataContext as CammerNoValue));
            }
        }
        /// <summary>
        /// Runs the base click handling first, then looks up ChannNo in ChannelCache. With no match
        /// it only writes a debug line; otherwise it publishes StartPlayChan on VideoModuleEvent
        /// with the channel info and source module name.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            ChannelInfo channelInfo = ChannelCache.FindChanInfoByChanNo(ChannNo);
            if (channelInfo == null)
            {
                Debug.WriteLine("未找到结果" + ChannNo);
            }
            else
            {
                //发送播放事件

                EventDataContext context = new EventDataContext();
                context.Code = MsgType.StartPlayChan;
                context.ParameterData = channelInfo;
                context.SourceModule = "SenceModule";
                SysStaticCache.EventAggregator.GetEvent<VideoModuleEvent>().Publish(context);
            }
        }

        /// <summary>
        /// Shows a hand cursor while the pointer is over the button.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Sets Arrow on leave, not whatever cursor was there before entering.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            this.Cursor = Cursors.Arrow;
        }

        private void btnclosed_Click(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Flips between ButtonState1 and ButtonState2 on each call. Because it runs on every
        /// Loaded, a button loaded twice ends in the other state. Nothing changes visually when the
        /// template has no element named grid.
        /// </summary>
        private void UpdateButtonState()
        {
            if (buttonState.Equals("ButtonState1"))
            {
                buttonState = "ButtonState2";
            }
            else
            {
                buttonState = "ButtonState1";
            }

            Grid grid = this.GetTemplateChild("grid") as Grid;
            if (grid != null)
            {
                VisualStateManager.GoToElementState(grid, buttonState, true);
            }
        }


    }
}
