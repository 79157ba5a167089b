namespace DorriRo.Model.Map
{
    /// <summary>
    /// The base map shown: plain 2D, 2.5D or the LD (satellite) layer.
    /// </summary>
    public enum MapModel
    {
        Map2D,
        Map3D,
        MapSatellite
    }
}
