/*
 * Registers the map view as a Prism module and drives it from shell messages. The constructor
 * records the module's type and name, adds the module to ModuleManager and subscribes to
 * ContainerToModuleEvent on the UI thread. Initialize resolves the MapContainer, sets its display
 * type to Normal, places it in the region named after the module type and loads the map. Map is
 * assigned only in Initialize, so the event handler relies on Initialize having run before any
 * message arrives.
 */
using Prism.Events;
using Prism.Modularity;
using Prism.Regions;
using Unity;
using DorriRo.Control;
using DorriRo.Core.Events;
using DorriRo.Core.Module;
using DorriRo.DataCache;
using DorriRo.Map.Views;
using DorriRo.Model.Sys;
using System;

namespace DorriRo.Map
{
    public class MapModule : AModule, IModule
    {
        public MapContainer Map { get; set; }

        public MapModule(IUnityContainer container, IRegionManager regionManager, IEventAggregator eventAggregator)
        {
            Container = container;
            RegionManager = regionManager;
            ModuleType = ModuleType.MapModule;
            ModuleName = "电子地图";

            ModuleManager.AddModule(ModuleType, this);
            EventAggregator = eventAggregator;
            // The last argument keeps a strong reference to the handler, so the subscription lasts
            // as long as the aggregator.
            EventAggregator.GetEvent<ContainerToModuleEvent>().Subscribe(ModuleEventHandler, ThreadOption.UIThread, true);
        }

        public void Initialize()
        {
            Map = Container.Resolve<MapContainer>();
            Map.Model.JsInvoker.DisplayType = Model.Map.MapDisplayType.Normal;
            // The view is placed only when a region with that name exists, but the map is loaded
            // in either case.
            if (RegionManager.Regions.ContainsRegionWithName(ModuleType))
            {
                RegionManager.AddToRegion(ModuleType, Map);
            }
            Map.LoadMap();
        }

        private void ModuleEventHandler(EventDataContext arg)
        {
            // Only these two codes are handled; every other message is ignored.
            if (arg.Code == MsgType.GoToMapModule)
            {
                Map.Model.Maximize(arg.Parameter);
            }
            else if (arg.Code == MsgType.GoToVideoModule)
            {
                Map.Model.Minimize();
            }
        }
    }
}
