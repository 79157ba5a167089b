/*
 * Adds a colour and a type to the base marker; each setter reports its change so bound views can
 * update.
 */
namespace DorriRo.Model.Marker
{
    /// <summary>
    /// A point marker with a linked player (RelationModel).
    /// </summary>
    public class PointMarkerModel : MarkerModel
    {
        private string markerColor;
        public string MarkerColor
        {
            get { return markerColor; }
            // Prism's SetProperty raises PropertyChanged only when the new value differs, so
            // setting the same colour or type again raises no notice.
            set { SetProperty(ref markerColor, value); }
        }

        private int markerType;
        public int MarkerType
        {
            get { return markerType; }
            set { SetProperty(ref markerType, value); }
        }
    }
}
