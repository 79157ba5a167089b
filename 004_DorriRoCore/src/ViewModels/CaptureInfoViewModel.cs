namespace DorriRo.Core.ViewModels
{
    /// <summary>
    /// What every capture card shows: the channel, the time and the picture.
    /// </summary>
    public class CaptureInfoViewModel : ViewModelBase
    {
        private string chanNo;
        private string captureTime;
        private string imageUrl;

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
    }
}
