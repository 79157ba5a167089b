namespace DorriRo.Model.Marker
{
    /// <summary>
    /// A camera marker: its direction in Angle, its viewing angle in LineType (degrees) and its
    /// visible range in LineWidth.
    /// </summary>
    public class ImageMarkerModel : MarkerModel
    {
        private double angle;
        public double Angle
        {
            get { return angle; }
            set { SetProperty(ref angle, value); }
        }
    }
}
