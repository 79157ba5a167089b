namespace DorriRo.Model.Marker
{
    /// <summary>
    /// An arrow line marker: an open polyline.
    /// </summary>
    public class ArrowlineMarkerModel : PolylineMarkerModel
    {
    }
}
