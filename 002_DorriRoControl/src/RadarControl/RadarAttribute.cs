namespace RadarControl
{
    /// <summary>
    /// An attribute of the radar, passed on when its name or percent changes.
    /// </summary>
    internal class RadarAttribute
    {
    }
}
