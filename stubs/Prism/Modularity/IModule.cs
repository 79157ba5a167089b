// Stand-in for Prism (not served here): IModule, a module the host initializes.
namespace Prism.Modularity
{
    /// <summary>
    /// A module; the host calls Initialize once after constructing it.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }
}
