/*
 * Declares an internal callback that receives a single RadarSignal.
 */
namespace RadarControl
{
    internal delegate void SignalCollectionDelegate(RadarSignal signal);
}
