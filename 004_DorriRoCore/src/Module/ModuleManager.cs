using System.Collections.Generic;

namespace DorriRo.Core.Module
{
    /// <summary>
    /// The registered modules by kind, and the one that is active.
    /// </summary>
    public static class ModuleManager
    {
        private static readonly Dictionary<ModuleType, AModule> modules = new Dictionary<ModuleType, AModule>();

        public static AModule ActivedModule { get; set; }

        public static void AddModule(ModuleType type, AModule module)
        {
            modules[type] = module;
            if (ActivedModule == null)
            {
                ActivedModule = module;
            }
        }

        public static AModule GetModule(ModuleType type)
        {
            AModule module;
            modules.TryGetValue(type, out module);
            return module;
        }
    }
}
