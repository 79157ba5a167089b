namespace DorriRo.Core.Module
{
    /// <summary>
    /// The module that is active: the first one registered.
    /// </summary>
    public static class ModuleManager
    {
        public static AModule ActivedModule { get; set; }

        public static void AddModule(ModuleType type, AModule module)
        {
            if (ActivedModule == null)
            {
                ActivedModule = module;
            }
        }
    }
}
