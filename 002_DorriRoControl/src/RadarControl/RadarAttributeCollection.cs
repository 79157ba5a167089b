/*
 * Declares two internal callbacks, each receiving the changed RadarAttribute.
 */
namespace RadarControl
{
    internal delegate void NameChangeDelegate(RadarAttribute attribute);
    internal delegate void PercentChangeDelegate(RadarAttribute attribute);
}
