using System.Windows;
using CefSharp;
using DorriRo.Dal;
using DorriRo.DataCache;
using DorriRo.Map;
using DorriRo.Model.Sys;
using Prism.Events;
using Prism.Regions;
using Unity;

namespace MapHost
{
    /// <summary>
    /// The host's part: the application aggregator, the caches from the data file, the container
    /// with the aggregator and the region manager, and the map module in the main window's region.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Created on the UI thread, so UIThread subscribers are called there.
            SysStaticCache.EventAggregator = new EventAggregator();

            var data = ChannelDal.Instance.Read();
            ChannelCache.Load(data);
            UserCache.Load(data);

            IUnityContainer container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(SysStaticCache.EventAggregator);
            container.RegisterInstance<IRegionManager>(new RegionManager());

            // The mini map in the window registers its script object, which CefSharp refuses
            // until this flag is set.
            CefSharpSettings.LegacyJavascriptBindingEnabled = true;

            // The window declares the region, so it is made before the module looks for it.
            var window = new MainWindow();
            MainWindow = window;
            container.Resolve<MapModule>().Initialize();
            window.Show();
        }
    }
}
