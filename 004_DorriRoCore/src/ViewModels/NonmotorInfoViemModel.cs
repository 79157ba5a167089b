namespace DorriRo.Core.ViewModels
{
    /// <summary>
    /// One captured non-motor vehicle, as the non-motor card shows it.
    /// </summary>
    public class NonmotorInfoViemModel : ViewModelBase
    {
        private string chanNo;
        private string captureTime;
        private string imageUrl;
        private string nonmotorType;
        private string upperColor;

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
        /// Non-motor vehicle kind.
        /// </summary>
        public string NonmotorType
        {
            get { return nonmotorType; }
            set { SetProperty(ref nonmotorType, value); }
        }

        /// <summary>
        /// Colour of the rider's upper clothing.
        /// </summary>
        public string UpperColor
        {
            get { return upperColor; }
            set { SetProperty(ref upperColor, value); }
        }
    }
}
