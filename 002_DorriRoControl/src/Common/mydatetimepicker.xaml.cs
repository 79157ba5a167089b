/*
 * Keeps a nullable date-time in the ChoseDate dependency property, built from a calendar day plus
 * the hour, minute and second held in three integer fields. Mydate_Loaded sets it to the current
 * time and copies those parts into hour, minute and second. The calendar handler swaps in a new
 * day and keeps the time, and each ValueChanged handler swaps in one time part and keeps the
 * others. Each of these four handlers rewrites datetext as yyyy-MM-dd HH:mm:ss and reloads the
 * fields from the stored value.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DorriRo.Control.Common
{
    /// <summary>
    /// MyDateTimePicker.xaml 的交互逻辑
    /// </summary>
    public partial class MyDateTimePicker : UserControl
    {

        /// <summary>
        /// Registered without metadata, so ChoseDate stays null until Mydate_Loaded or a handler
        /// assigns it.
        /// </summary>
        public static readonly DependencyProperty ChoseDateProperty = DependencyProperty.Register(
            "ChoseDate", typeof(DateTime?), typeof(MyDateTimePicker));

        public DateTime? ChoseDate
        {
            get { return (DateTime?)GetValue(ChoseDateProperty); }
            set { SetValue(ChoseDateProperty, value); }
        }
        /// <summary>
        /// Time parts of the current value; every handler reads these to rebuild a full date-time
        /// when only the day or a single part changes.
        /// </summary>
        int ShowHour = 0;
        int ShowMin = 0;
        int ShowSecond = 0;
        /// <summary>
        /// Initializes a new instance of the <see cref="MyDateTimePicker"/> class.
        /// </summary>
        public MyDateTimePicker()
        {
            InitializeComponent();
        }

        //处理日历选择后的事件
        private void Calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            var calendar = e.OriginalSource as Calendar;
            // A cleared selection leaves the chosen date as it is.
            if (calendar.SelectedDate == null)
            {
                return;
            }
            // The chosen day at midnight plus the saved time, e.g. ShowHour 14, ShowMin 5,
            // ShowSecond 9 gives that day at 14:05:09.
            DateTime tempDate = calendar.SelectedDate.Value.Date;
            tempDate = tempDate.AddHours(ShowHour);
            tempDate = tempDate.AddMinutes(ShowMin);
            tempDate = tempDate.AddSeconds(ShowSecond);
            ChoseDate = tempDate;
            datetext.Text = ChoseDate.Value.ToString("yyyy-MM-dd HH:mm:ss");
            // The fields are read back from the stored value, so they always match what ChoseDate
            // holds.
            ShowHour = ChoseDate.Value.Hour;
            ShowMin = ChoseDate.Value.Minute;
            ShowSecond = ChoseDate.Value.Second;
            calendar.ReleaseStylusCapture();
        }

        //选择时间按钮弹出时间纵滚动界面
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            if (Popup.IsOpen == false) { Popup.IsOpen = true; }
            else Popup.IsOpen = false;
        }

        //小时横滚动滚动条
        private void Hour_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Needs ChoseDate to hold a value already, since .Value on a null nullable throws.
            DateTime tempDate = ChoseDate.Value.Date;

            tempDate = tempDate.AddHours(e.NewValue);
            tempDate = tempDate.AddMinutes(ShowMin);
            tempDate = tempDate.AddSeconds(ShowSecond);
            ChoseDate = tempDate;
            ShowHour = ChoseDate.Value.Hour;
            ShowMin = ChoseDate.Value.Minute;
            ShowSecond = ChoseDate.Value.Second;
            datetext.Text = ChoseDate.Value.ToString("yyyy-MM-dd HH:mm:ss");

        }

        //分钟横滚动滚动条
        private void Minute_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // With ShowHour 9, a NewValue of 45 and ShowSecond 0, this yields the same day at
            // 09:45:00.
            DateTime tempDate = ChoseDate.Value.Date;
            tempDate = tempDate.AddHours(ShowHour);
            tempDate = tempDate.AddMinutes(e.NewValue);
            tempDate = tempDate.AddSeconds(ShowSecond);
            ChoseDate = tempDate;
            ShowHour = ChoseDate.Value.Hour;
            ShowMin = ChoseDate.Value.Minute;
            ShowSecond = ChoseDate.Value.Second;
            datetext.Text = ChoseDate.Value.ToString("yyyy-MM-dd HH:mm:ss");

        }

        //秒钟横滚动滚动条
        private void Second_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            DateTime tempDate = ChoseDate.Value.Date;
            tempDate = tempDate.AddHours(ShowHour);
            tempDate = tempDate.AddMinutes(ShowMin);
            tempDate = tempDate.AddSeconds(e.NewValue);
            ChoseDate = tempDate;
            ShowHour = ChoseDate.Value.Hour;
            ShowMin = ChoseDate.Value.Minute;
            ShowSecond = ChoseDate.Value.Second;
            datetext.Text = ChoseDate.Value.ToString("yyyy-MM-dd HH:mm:ss");

        }

        private void Mydate_Loaded(object sender, RoutedEventArgs e)
        {
            // Set before the controls below are assigned, so any ValueChanged handler that those
            // assignments raise finds a value to read.
            ChoseDate = DateTime.Now;
            ShowHour = ChoseDate.Value.Hour;
            ShowMin = ChoseDate.Value.Minute;
            ShowSecond = ChoseDate.Value.Second;
            hour.Value = ShowHour;
            minute.Value = ShowMin;
            second.Value = ShowSecond;
        }
    }
}
