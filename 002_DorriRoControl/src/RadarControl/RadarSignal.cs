namespace RadarControl
{
    /// <summary>
    /// A signal of the radar, passed on when the signal collection changes.
    /// </summary>
    internal class RadarSignal
    {
    }
}
