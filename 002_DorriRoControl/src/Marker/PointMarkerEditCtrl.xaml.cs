/*
 * Lets the user style one point marker. Each radio button, direction button or name edit writes
 * into InfoModel and then calls ChangeMarkerBorder, which re-binds and repositions the
 * PointInfoMarkerCtrl preview on effectcanvas and swaps the border images. Init(false) runs on
 * Loaded and starts a fresh model with default styling. Init(true) needs InfoModel already
 * assigned; it backs up five fields into oldModel so that closing can roll them back. Save copies
 * LocationX/LocationY into the model and publishes SavePointMarker on MarkerEvent, and every close
 * publishes HidePointMarkerPic on PlayerEvent.
 */
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DorriRo.Core.Events;
using DorriRo.Model.Marker;
using DorriRo.Model.Sys;
using DorriRo.Model.Video;

namespace DorriRo.Control.Marker
{
    public partial class PointMarkerEditCtrl : UserControl
    {
        /// <summary>
        /// Holds ShowKind, Name, ImgType, PointInfoColor and TextDirection as Init(true) found
        /// them; BtnClosed_Click copies them back in edit mode. Nothing clears it afterwards.
        /// </summary>
        PointInfoMarkerModel oldModel;
        public IEventAggregator eventAggregator { get; set; }
        /// <summary>
        /// Filled with the eight direction buttons in the constructor; ShowSelectedButton walks
        /// this list to move the highlight.
        /// </summary>
        List<Button> DirectionButtons = new List<Button>();

        /// <summary>
        /// 目标坐标X
        /// </summary>
        public double LocationX { get; set; }
        /// <summary>
        /// 目标坐标Y
        /// </summary>
        public double LocationY { get; set; }

        /// <summary>
        /// OnDrop compares a dropped channel's ChanID against this and refuses the drop with an
        /// error tip when they match.
        /// </summary>
        public int BelongChanId { get; set; }
        /// <summary>
        /// 是否编辑模式
        /// </summary>
        public bool IsEditModel { get; set; }
        /// <summary>
        /// 信息标注控件
        /// </summary>
        public PointInfoMarkerCtrl InfoMarkerCtrl { get; set; }

        /// <summary>
        /// Null until Init(false) creates it or a caller assigns it before Init(true); every
        /// handler dereferences it, so no handler may run before one of those happens.
        /// </summary>
        public PointInfoMarkerModel InfoModel { get; set; }
        /// <summary>
        /// 已添加的标注集合
        /// </summary>
        public List<FrameworkElement> ListVideoMarker { get; set; }

        public PointMarkerEditCtrl()
        {
            InitializeComponent();

            // All publishes in this control go through this aggregator; the public setter lets a
            // caller swap it after construction.
            eventAggregator = SysStaticCache.EventAggregator;
            // Insertion order does not matter, because ShowSelectedButton matches buttons by Name.
            DirectionButtons.Add(left);
            DirectionButtons.Add(up);
            DirectionButtons.Add(right);
            DirectionButtons.Add(down);
            DirectionButtons.Add(leftup);
            DirectionButtons.Add(rightup);
            DirectionButtons.Add(leftbottom);
            DirectionButtons.Add(rightbottom);
        }

        /// <summary>
        /// 点击关闭，消失不保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnClosed_Click(object sender, RoutedEventArgs e)
        {
            //编辑模式下的关闭，还原成未编辑之前的
            this.Visibility = Visibility.Collapsed;
            // Only the five backed-up fields are rolled back; X, Y, ChanId and IsEdit keep
            // whatever the session set.
            if (IsEditModel)
            {
                // Both branches publish the same HidePointMarkerPic message; the only difference
                // is the style rollback.
                EventDataContext para = new EventDataContext();
                para.Code = MsgType.HidePointMarkerPic;
                eventAggregator.GetEvent<PlayerEvent>().Publish(para);

                //还原样式
                if (oldModel != null)
                {
                    // Values are copied onto the existing InfoModel instance rather than replacing
                    // it, so anything bound to that instance sees the restored values.
                    InfoModel.ShowKind = oldModel.ShowKind;
                    InfoModel.Name = oldModel.Name;
                    InfoModel.ImgType = oldModel.ImgType;
                    InfoModel.PointInfoColor = oldModel.PointInfoColor;
                    InfoModel.TextDirection = oldModel.TextDirection;
                }

            }
            else//非编辑模式下的关闭，就是放弃本次编辑
            {
                EventDataContext para = new EventDataContext();
                para.Code = MsgType.HidePointMarkerPic;
                eventAggregator.GetEvent<PlayerEvent>().Publish(para);
            }
            // Cleared so that later Banner_Checked calls stop publishing ChangePoineMakerKind
            // until a caller sets edit mode again.
            IsEditModel = false;
        }
        /// <summary>
        /// 清空画布
        /// </summary>
        void ClearCanvas()
        {
            // Init calls this before adding its new preview control, so the canvas holds a single
            // preview at a time.
            effectcanvas.Children.Clear();
        }
        /// <summary>
        /// 改变标注边框
        /// </summary>
        private void ChangeMarkerBorder()
        {
            //重新赋值，避免无反应
            InfoModel.PointInfoColor = InfoModel.PointInfoColor;
            InfoModel.ImgType = InfoModel.ImgType;
            InfoModel.TextDirection = InfoModel.TextDirection;
            // Re-assigning DataContext binds a PointInfoMarkerCtrl that Init has just created to
            // the current model.
            InfoMarkerCtrl.DataContext = InfoModel;
            //旗帜样式
            if (InfoModel.ShowKind == 1)
            {
                // The position is picked from ShowKind and TextDirection; for example, a banner
                // with direction 3 (up) goes to left 50, top 170. Directions outside 1–8 leave the
                // previous position. ActualHeight is 0 before the canvas has been laid out, which
                // puts those cases at top 0.
                switch (InfoModel.TextDirection)
                {
                    // Banner: directions 1, 2 and 8 share left 230, and 4 and 6 share left 10, all
                    // at half the canvas height.
                    case 1://左
                        Canvas.SetTop(InfoMarkerCtrl, effectcanvas.ActualHeight / 2);
                        Canvas.SetLeft(InfoMarkerCtrl, 230);
                        break;
                    case 2://左上
                        Canvas.SetTop(InfoMarkerCtrl, effectcanvas.ActualHeight / 2);
                        Canvas.SetLeft(InfoMarkerCtrl, 230);
                        break;
                    case 3://上
                        Canvas.SetTop(InfoMarkerCtrl, 170);
                        Canvas.SetLeft(InfoMarkerCtrl, 50);
                        break;
                    case 4://右上
                        Canvas.SetTop(InfoMarkerCtrl, effectcanvas.ActualHeight / 2);
                        Canvas.SetLeft(InfoMarkerCtrl, 10);
                        break;
                    case 5://右
                        Canvas.SetTop(InfoMarkerCtrl, effectcanvas.ActualHeight / 2);
                        Canvas.SetLeft(InfoMarkerCtrl, 6);
                        break;
                    case 6://右下
                        Canvas.SetTop(InfoMarkerCtrl, effectcanvas.ActualHeight / 2);
                        Canvas.SetLeft(InfoMarkerCtrl, 10);
                        break;
                    case 7://下
                        Canvas.SetTop(InfoMarkerCtrl, 50);
                        Canvas.SetLeft(InfoMarkerCtrl, 50);
                        break;
                    case 8://左下
                        Canvas.SetTop(InfoMarkerCtrl, effectcanvas.ActualHeight / 2);
                        Canvas.SetLeft(InfoMarkerCtrl, 230);
                        break;
                }
            }
            //六边形样式
            else if (InfoModel.ShowKind == 2)
            {
                // Hexagon offsets differ from the banner's: 170 for the left-side directions, 120
                // for up and down, 70 for the diagonal rights, and 50 for right.
                switch (InfoModel.TextDirection)
                {
                    case 1://左
                        Canvas.SetTop(InfoMarkerCtrl, effectcanvas.ActualHeight / 2);
                        Canvas.SetLeft(InfoMarkerCtrl, 170);
                        break;
                    case 2://左上
                        Canvas.SetTop(InfoMarkerCtrl, effectcanvas.ActualHeight / 2);
                        Canvas.SetLeft(InfoMarkerCtrl, 170);
                        break;
                    case 3://上
                        Canvas.SetTop(InfoMarkerCtrl, 170);
                        Canvas.SetLeft(InfoMarkerCtrl, 120);
                        break;
                    case 4://右上
                        Canvas.SetTop(InfoMarkerCtrl, effectcanvas.ActualHeight / 2);
                        Canvas.SetLeft(InfoMarkerCtrl, 70);
                        break;
                    case 5://右
                        Canvas.SetTop(InfoMarkerCtrl, effectcanvas.ActualHeight / 2);
                        Canvas.SetLeft(InfoMarkerCtrl, 50);
                        break;
                    case 6://右下
                        Canvas.SetTop(InfoMarkerCtrl, effectcanvas.ActualHeight / 2);
                        Canvas.SetLeft(InfoMarkerCtrl, 70);
                        break;
                    case 7://下
                        Canvas.SetTop(InfoMarkerCtrl, 50);
                        Canvas.SetLeft(InfoMarkerCtrl, 120);
                        break;
                    case 8://左下
                        Canvas.SetTop(InfoMarkerCtrl, effectcanvas.ActualHeight / 2);
                        Canvas.SetLeft(InfoMarkerCtrl, 170);
                        break;
                }
            }
            // Runs for any ShowKind, including values other than 1 or 2 that skipped the
            // positioning above.
            this.ChangeBorderImage(InfoModel.PointInfoColor);
        }

        private void Pointmarkerctrl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded always starts a fresh marker. Loaded can fire again if the control re-enters
            // the visual tree, which would discard the current edits; an edit session needs the
            // owner to call Init(true) afterwards.
            this.Init(false);
        }
        /// <summary>
        /// 点击完成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            // The control hides and asks for the marker picture to be hidden before the save
            // message goes out.
            this.Visibility = Visibility.Collapsed;
            EventDataContext para = new EventDataContext();
            para.Code = MsgType.HidePointMarkerPic;
            eventAggregator.GetEvent<PlayerEvent>().Publish(para);


            // The target location is copied into the model only here, so callers just need
            // LocationX/LocationY set before Save is clicked.
            InfoModel.X = this.LocationX;
            InfoModel.Y = this.LocationY;
            EventDataContext para2 = new EventDataContext();
            para2.Code = MsgType.SavePointMarker;
            para2.Parameter = "PointInfoMarkerModel";
            para2.ParameterData = InfoModel;
            eventAggregator.GetEvent<MarkerEvent>().Publish(para2);
            // Set after Publish, so subscribers that run synchronously inside Publish still see
            // the previous IsNeedSave value.
            InfoModel.IsNeedSave = true;

            this.IsEditModel = false;
        }
        /// <summary>
        /// 点击设备图标类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Camera_Checked(object sender, RoutedEventArgs e)
        {
            // One handler serves both the icon group and the color group, dispatching on the
            // sender's Name; an unmatched name changes nothing but still refreshes the preview.
            RadioButton radiobtn = sender as RadioButton;
            if (radiobtn.Name == "camera_ball")
            {
                // ImgType codes: 1 dome camera, 4 bullet camera, 3 building, 5 for "nothing".
                // Init(true) checks the matching one when restoring the radio buttons.
                InfoModel.ImgType = 1;
            }
            else if (radiobtn.Name == "camera_gun")
            {
                InfoModel.ImgType = 4;
            }
            else if (radiobtn.Name == "building")
            {
                InfoModel.ImgType = 3;
            }
            else if (radiobtn.Name == "nothing")
            {
                InfoModel.ImgType = 5;
            }
            else if (radiobtn.Name == "orange")
            {
                // These strings must match exactly what Init(true) and ChangeBorderImage test; the
                // button named blue stores "Cyanblue".
                InfoModel.PointInfoColor = "Orange";
            }
            else if (radiobtn.Name == "blue")
            {
                InfoModel.PointInfoColor = "Cyanblue";
            }
            else if (radiobtn.Name == "green")
            {
                InfoModel.PointInfoColor = "Green";
            }
            // Whichever field changed, the whole preview is re-laid-out and the border images are
            // reloaded.
            this.ChangeMarkerBorder();
        }
        /// <summary>
        /// 点击方向按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Leftup_Click(object sender, RoutedEventArgs e)
        {
            // Shared by all eight direction buttons. The codes run clockwise from left: 1 left, 2
            // left-up, 3 up, 4 right-up, 5 right, 6 right-down, 7 down, 8 left-down. Clicking
            // rightup stores 4 and highlights that button; for a banner, the preview then moves to
            // left 10.
            Button btn = sender as Button;
            switch (btn.Name)
            {
                case "left":
                    InfoModel.TextDirection = 1;
                    break;
                case "up":
                    InfoModel.TextDirection = 3;
                    break;
                case "right":
                    InfoModel.TextDirection = 5;
                    break;
                case "down":
                    InfoModel.TextDirection = 7;
                    break;
                case "leftup":
                    InfoModel.TextDirection = 2;
                    break;
                case "rightup":
                    InfoModel.TextDirection = 4;
                    break;
                case "leftbottom":
                    InfoModel.TextDirection = 8;
                    break;
                case "rightbottom":
                    InfoModel.TextDirection = 6;
                    break;
            }
            //显示选中的方向btn
            this.ShowSelectedButton(btn);
            this.ChangeMarkerBorder();
        }

        /// <summary>
        /// 输入标注名称时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pointname_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            // The stored name is trimmed while the text box keeps the user's spacing. Setting
            // pointname.Text from code also lands here and triggers a refresh.
            InfoModel.Name = txt.Text.Trim();
            this.ChangeMarkerBorder();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="isedit"></param>
        public void Init(bool isedit)
        {
            this.ClearCanvas();
            // A new preview is built on every call, and the canvas was cleared just before; only
            // the instance held at the end of Init is added.
            InfoMarkerCtrl = new PointInfoMarkerCtrl();
            if (isedit == false)
            {
                //不是编辑模式，点击新的目标坐标时初始化
                this.InfoModel = new PointInfoMarkerModel();
                //界面默认样式
                InfoModel.ShowKind = 1;
                // Defaults are banner, orange, dome icon (1) and direction 4; direction 4 is why
                // rightup is highlighted below.
                InfoModel.PointInfoColor = "Orange";
                InfoModel.ImgType = 1;
                InfoModel.TextDirection = 4;

                //编辑模式进入
                InfoModel.IsEdit = true;
                //显示控件
                InfoMarkerCtrl = new PointInfoMarkerCtrl();
                InfoMarkerCtrl.DataContext = InfoModel;
                //改变标注边框
                this.ChangeMarkerBorder();
                //显示选中的方向btn
                this.ShowSelectedButton(this.rightup);
                //默认样式
                camera_ball.IsChecked = true;
                // Setting IsChecked on a button that was not already checked raises the Checked
                // handlers, which write the same values back and refresh again.
                orange.IsChecked = true;
                // ShowKind was just set to 1, so on this path the banner button is the one that
                // gets checked.
                if (InfoModel.ShowKind == 1)
                {
                    banner.IsChecked = true;
                }
                else if (InfoModel.ShowKind == 2)
                {
                    hexagon.IsChecked = true;
                }
                //名称清空
                pointname.Text = "";
            }
            else
            {
                //编辑模式下，备份当前对象到old对象
                oldModel = new PointInfoMarkerModel();
                // These five fields are exactly what BtnClosed_Click restores, so adding a field
                // to the rollback needs both places changed.
                oldModel.ShowKind = InfoModel.ShowKind;
                oldModel.Name = InfoModel.Name;
                oldModel.ImgType = InfoModel.ImgType;
                oldModel.PointInfoColor = InfoModel.PointInfoColor;
                oldModel.TextDirection = InfoModel.TextDirection;

                //改变标注边框
                this.ChangeMarkerBorder();

                //样式类型
                if (InfoModel.ShowKind == 1)
                {
                    // Checking the style button raises Banner_Checked; if IsEditModel is already
                    // true at this point, that handler also publishes ChangePoineMakerKind.
                    banner.IsChecked = true;
                }
                else if (InfoModel.ShowKind == 2)
                {
                    hexagon.IsChecked = true;
                }

                //赋值名称
                pointname.Text = InfoModel.Name;

                //图片类型
                if (InfoModel.ImgType == 1)
                {
                    // An ImgType with no matching button, such as 2, leaves the icon radio buttons
                    // as they were.
                    camera_ball.IsChecked = true;
                }
                else if (InfoModel.ImgType == 3)
                {
                    building.IsChecked = true;
                }
                else if (InfoModel.ImgType == 4)
                {
                    camera_gun.IsChecked = true;
                }
                else if (InfoModel.ImgType == 5)
                {
                    nothing.IsChecked = true;
                }

                // A color string outside these three leaves the color buttons unchanged;
                // ChangeBorderImage likewise keeps the old images.
                if (InfoModel.PointInfoColor == "Orange")
                {
                    orange.IsChecked = true;
                }
                else if (InfoModel.PointInfoColor == "Cyanblue")
                {
                    blue.IsChecked = true;
                }
                else if (InfoModel.PointInfoColor == "Green")
                {
                    green.IsChecked = true;
                }

                //方向
                this.ShowDirection(InfoModel.TextDirection);
            }

            //添加控件
            effectcanvas.Children.Add(InfoMarkerCtrl);
        }
        /// <summary>
        /// 显示方向
        /// </summary>
        /// <param name="direction"></param>
        private void ShowDirection(int direction)
        {
            // Reverses the name-to-code mapping of Leftup_Click; an unknown code leaves every
            // highlight as it was.
            switch (direction)
            {
                case 1:
                    this.ShowSelectedButton(this.left);
                    break;
                case 3:
                    this.ShowSelectedButton(this.up);
                    break;
                case 5:
                    this.ShowSelectedButton(this.right);
                    break;
                case 7:
                    this.ShowSelectedButton(this.down);
                    break;
                case 2:
                    this.ShowSelectedButton(this.leftup);
                    break;
                case 4:
                    this.ShowSelectedButton(this.rightup);
                    break;
                case 8:
                    this.ShowSelectedButton(this.leftbottom);
                    break;
                case 6:
                    this.ShowSelectedButton(this.rightbottom);
                    break;
            }
        }
        /// <summary>
        /// 显示选中的方向btn
        /// </summary>
        /// <param name="selbtn"></param>
        private void ShowSelectedButton(Button selbtn)
        {
            foreach (var btn in DirectionButtons)
            {
                // Buttons are matched by Name, not by reference. The chosen one gets a white
                // border and all others a transparent one, with new brushes created on each call.
                if (btn.Name == selbtn.Name)
                {
                    btn.BorderBrush = new SolidColorBrush(Colors.White);
                }
                else
                {
                    btn.BorderBrush = new SolidColorBrush(Colors.Transparent);
                }
            }
        }
        private void Banner_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton btn = sender as RadioButton;
            // Any other sender name keeps the current ShowKind, but the preview is still refreshed
            // below.
            switch (btn.Name)
            {
                case "banner":
                    InfoModel.ShowKind = 1;
                    break;
                case "hexagon":
                    InfoModel.ShowKind = 2;
                    break;
            }
            //编辑模式下，切换样式十分通知后台处理目标可见范围
            if (this.IsEditModel)
            {
                // The message carries the model with the new ShowKind and is published before the
                // local preview is refreshed.
                EventDataContext para2 = new EventDataContext();
                para2.Code = MsgType.ChangePoineMakerKind;
                para2.Parameter = "PointInfoMarkerModel";
                para2.ParameterData = this.InfoModel;
                eventAggregator.GetEvent<MarkerEvent>().Publish(para2);
            }
            this.ChangeMarkerBorder();
        }
        /// <summary>
        /// 拖拽放下在外层grid上
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDragOver(object sender, DragEventArgs e)
        {
            // The copy effect is offered for any drag; OnDrop checks the data type and ignores
            // anything else.
            e.Effects = DragDropEffects.Copy;
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            // The as-cast gives null when the data is not a ChannelInfo, in which case the drop
            // does nothing.
            ChannelInfo chan = e.Data.GetData(typeof(ChannelInfo)) as ChannelInfo;
            if (chan != null)
            {
                if (chan.ChanID == this.BelongChanId)
                {
                    DorriRo.Control.Dialog.TipShowHelper.ShowTip("请不要标注正在播放的镜头", NotificationType.Error);
                    return;
                }
                // ListVideoMarker must be assigned before a channel is dropped. Elements whose
                // DataContext is not a MarkerModel are skipped, and e.Handled is set only when a
                // duplicate is found.
                foreach (FrameworkElement ele in this.ListVideoMarker)
                {
                    MarkerModel markModel = ele.DataContext as MarkerModel;
                    if (markModel != null && markModel.ChanId == chan.ChanID)
                    {
                        e.Handled = true;
                        DorriRo.Control.Dialog.TipShowHelper.ShowTip("镜头已标注，请不要重复操作", NotificationType.Error);
                        return;
                    }
                }
                // ChanId is set only here. Assigning pointname.Text afterwards raises
                // Pointname_TextChanged, which stores the trimmed name back into the model and
                // refreshes the preview.
                InfoModel.Name = chan.ChanName;
                InfoModel.ChanId = chan.ChanID;
                pointname.Text = InfoModel.Name;
            }
        }

        /// <summary>
        /// 改变边框图片
        /// </summary>
        /// <param name="color"></param>
        private void ChangeBorderImage(string color)
        {
            // borderImg1 takes the PointInfoMarker image and borderImg2 the PointMarkerBorder
            // image for the same color, both loaded as pack resources from the DorriRo.Skin
            // assembly.
            if (color == "Orange")
            {
                this.borderImg1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/DorriRo.Skin;component/VideoMarker/PointInfoMarker_Orange.png"));
                this.borderImg2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/DorriRo.Skin;component/VideoMarker/PointMarkerBorder_Orange.png"));
            }
            else if (color == "Cyanblue")
            {
                this.borderImg1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/DorriRo.Skin;component/VideoMarker/PointInfoMarker_Cyanblue.png"));
                this.borderImg2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/DorriRo.Skin;component/VideoMarker/PointMarkerBorder_Cyanblue.png"));
            }
            else if (color == "Green")
            {
                this.borderImg1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/DorriRo.Skin;component/VideoMarker/PointInfoMarker_Green.png"));
                this.borderImg2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/DorriRo.Skin;component/VideoMarker/PointMarkerBorder_Green.png"));
            }
        }
    }
}
