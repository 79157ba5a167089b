/*
 * Four scene modes, numbered 0 to 3 in declared order.
 */
namespace DorriRo.Model.Scenes
{
    public enum BuildingScenesMode
    {
        Normal,
        HighBL,
        Building,
        LowBL
    }
}
