namespace DorriRo.Log
{
    /// <summary>
    /// The kind of an operation-log line.
    /// </summary>
    public enum SubTypeEnum
    {
        AddPointLine,
        AddLine,
        AddSurface,
        MarkerMarker_AutoSearch
    }
}
