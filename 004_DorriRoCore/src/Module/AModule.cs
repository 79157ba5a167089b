using Prism.Events;
using Prism.Regions;
using Unity;

namespace DorriRo.Core.Module
{
    /// <summary>
    /// Base of the modules: the services the host hands them and their kind and name.
    /// </summary>
    public abstract class AModule
    {
        public IUnityContainer Container { get; set; }

        public IRegionManager RegionManager { get; set; }

        public IEventAggregator EventAggregator { get; set; }

        public ModuleType ModuleType { get; set; }

        public string ModuleName { get; set; }
    }
}
