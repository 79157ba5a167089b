namespace DorriRo.Core.ViewModels
{
    /// <summary>
    /// One captured vehicle, as the vehicle card shows it.
    /// </summary>
    public class VehicleInfoViewModel : ViewModelBase
    {
        private string chanNo;
        private string captureTime;
        private string imageUrl;
        private string plateNo;
        private string vehicleColor;
        private string vehicleType;

        /// <summary>
        /// Number of the channel that captured it.
        /// </summary>
        public string ChanNo
        {
            get { return chanNo; }
            set { SetProperty(ref chanNo, value); }
        }

        /// <summary>
        /// Time of the capture as sent.
        /// </summary>
        public string CaptureTime
        {
            get { return captureTime; }
            set { SetProperty(ref captureTime, value); }
        }

        /// <summary>
        /// Address of the captured picture.
        /// </summary>
        public string ImageUrl
        {
            get { return imageUrl; }
            set { SetProperty(ref imageUrl, value); }
        }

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
