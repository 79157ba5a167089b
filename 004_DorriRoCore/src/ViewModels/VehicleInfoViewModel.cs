namespace DorriRo.Core.ViewModels
{
    /// <summary>
    /// One captured vehicle, as the vehicle card shows it.
    /// </summary>
    public class VehicleInfoViewModel : CaptureInfoViewModel
    {
        private string plateNo;
        private string vehicleColor;
        private string vehicleType;

        /// <summary>
        /// Plate number.
        /// </summary>
        public string PlateNo
        {
            get { return plateNo; }
            set { SetProperty(ref plateNo, value); }
        }

        /// <summary>
        /// Body colour.
        /// </summary>
        public string VehicleColor
        {
            get { return vehicleColor; }
            set { SetProperty(ref vehicleColor, value); }
        }

        /// <summary>
        /// Vehicle kind.
        /// </summary>
        public string VehicleType
        {
            get { return vehicleType; }
            set { SetProperty(ref vehicleType, value); }
        }
    }
}
