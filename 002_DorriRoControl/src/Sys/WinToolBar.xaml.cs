/*
 * Drives the main window's maximise button. A click toggles the host window between Maximized and
 * Normal, then publishes MainWindowMax on SysStaticCache.EventAggregator. The handler, subscribed
 * when EventAggregator is assigned, flips bMin on each MainWindowMax message and swaps the icon
 * and tooltip. The icon therefore follows the count of messages, not the window's actual
 * WindowState.
 */
using Prism.Events;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DorriRo.Core.Events;
using DorriRo.Core.UtilityMethod;
using DorriRo.Model.Sys;
using DorriRo.Skin;

namespace DorriRo.Control.Sys
{
    /// <summary>
    /// WinToolBar.xaml 的交互逻辑
    /// </summary>
    public partial class WinToolBar : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Setter only. Each assignment adds a strong-reference subscription delivered on the UI
        /// thread.
        /// </summary>
        public Prism.Events.IEventAggregator EventAggregator
        {
            set
            {
                value.GetEvent<ContainerToModuleEvent>().Subscribe(ContainerToModuleEventHandler, ThreadOption.UIThread, true);
            }
        }

        ImageSourceConverter imgConverter = new ImageSourceConverter();
        bool bMin = false;

        public WinToolBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Maximises or restores the main window and announces it, so the icon flips.
        /// </summary>
        private void btnMax_Click(object sender, RoutedEventArgs e)
        {
            Window win = ControlHelper.FindWindow(this);
            win.WindowState = win.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            SysStaticCache.EventAggregator.GetEvent<ContainerToModuleEvent>().Publish(new EventDataContext { Code = MsgType.MainWindowMax });
        }
        
        private void ContainerToModuleEventHandler(EventDataContext arg)
        {
            if(arg.Code== MsgType.MainWindowMax)
            {
                // bMin starts false. The first message sets it to true and shows the WinMax icon,
                // and the next message shows the WinNormal icon.
                bMin = !bMin;
                if (bMin)
                {
                    imgWinMax.Source = (ImageSource)imgConverter.ConvertFromString("pack://application:,,,/DorriRo.Skin;component/MainWindow/WinMax.png");
                    btnMax.ToolTip = "最大化";
                }
                else
                {
                    imgWinMax.Source = (ImageSource)imgConverter.ConvertFromString("pack://application:,,,/DorriRo.Skin;component/MainWindow/WinNormal.png");
                    btnMax.ToolTip = "还原";
                }
            }
        }
    }
}
