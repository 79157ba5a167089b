namespace DorriRo.Core.ViewModels
{
    /// <summary>
    /// One captured face, as the face card shows it.
    /// </summary>
    public class FaceInfoViewModel : ViewModelBase
    {
        private string chanNo;
        private string captureTime;
        private string imageUrl;
        private string gender;
        private string age;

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
        /// Gender as sent.
        /// </summary>
        public string Gender
        {
            get { return gender; }
            set { SetProperty(ref gender, value); }
        }

        /// <summary>
        /// Age or age range as sent.
        /// </summary>
        public string Age
        {
            get { return age; }
            set { SetProperty(ref age, value); }
        }
    }
}
