// Stand-in for Prism (not served here): IRegionManager and IRegionCollection.
namespace Prism.Regions
{
    /// <summary>
    /// Knows the regions the host has declared.
    /// </summary>
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
    }

    /// <summary>
    /// The declared regions, by name.
    /// </summary>
    public interface IRegionCollection
    {
        bool ContainsRegionWithName(string regionName);
    }
}
