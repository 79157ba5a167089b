using System.Collections.Generic;
using System.Windows;
using DorriRo.Control;
using DorriRo.Core.Events;
using DorriRo.Core.Module;
using DorriRo.Map.Views;
using DorriRo.Model.Sys;
using Prism.Events;
using Prism.Regions;

namespace MapHost
{
    /// <summary>
    /// Holds the map module's region, the mini map and the dialog host, and opens the map window.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly Dictionary<string, WinMap> winMaps = new Dictionary<string, WinMap>();

        public MainWindow()
        {
            InitializeComponent();
            RegionManager.SetRegionName(mapRegion, ModuleType.MapModule);
            miniMap.InitEventAggregator(SysStaticCache.EventAggregator);
            NotificationInfoCtrl.SetMsgPanel(notificationPanel);
            SysStaticCache.EventAggregator.GetEvent<NotificationEvent>().Subscribe(NotificationEventHandler, ThreadOption.UIThread, true);
            SysStaticCache.EventAggregator.GetEvent<ModuleToContainerEvent>().Subscribe(ModuleToContainerEventHandler, ThreadOption.UIThread, true);
            Loaded += MainWindow_Loaded;
        }

        /// <summary>
        /// Shows the tips that the controls publish as toasts.
        /// </summary>
        private void NotificationEventHandler(EventDataContext arg)
        {
            if (arg.Code == MsgType.ShowNotificationInfo)
            {
                NotificationInfoCtrl.Info(arg.ParameterData as NotificationInfo);
            }
        }

        /// <summary>
        /// The mini map's double-click (ShowMap) asks it for its centre and zoom, which it relays to
        /// the big map; the big map is always shown here.
        /// </summary>
        private void ModuleToContainerEventHandler(EventDataContext arg)
        {
            if (arg.Code == MsgType.ShowMap)
            {
                var getCenter = new EventDataContext();
                getCenter.Code = MsgType.GetMapCenter;
                SysStaticCache.EventAggregator.GetEvent<EllipseMapEvent>().Publish(getCenter);
            }
        }

        /// <summary>
        /// Tells the modules that the main window is up (the mini map loads its page) and that the
        /// map module is shown at the region's size.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var loaded = new EventDataContext();
            loaded.Code = MsgType.MainWindowLoaded;
            SysStaticCache.EventAggregator.GetEvent<ContainerToModuleEvent>().Publish(loaded);

            var goToMap = new EventDataContext();
            goToMap.Code = MsgType.GoToMapModule;
            goToMap.Parameter = string.Format("{0},{1}", (int)mapRegion.ActualWidth, (int)mapRegion.ActualHeight);
            SysStaticCache.EventAggregator.GetEvent<ContainerToModuleEvent>().Publish(goToMap);
        }

        /// <summary>
        /// Opens the map window with the layers the button's Tag names ("building,grid"). The
        /// window hides on its close button, so the same window is shown again until it closes.
        /// </summary>
        private void BtnWinMap_Click(object sender, RoutedEventArgs e)
        {
            string key = (string)((FrameworkElement)sender).Tag;
            WinMap winMap;
            if (!winMaps.TryGetValue(key, out winMap))
            {
                string[] layers = key.Split(',');
                winMap = new WinMap(SysStaticCache.EventAggregator, bool.Parse(layers[0]), bool.Parse(layers[1]));
                winMap.Closed += (s, args) => winMaps.Remove(key);
                winMaps[key] = winMap;
            }
            winMap.Show();
            winMap.WindowState = WindowState.Maximized;
        }
    }
}
