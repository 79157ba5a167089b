namespace DorriRo.Core.ViewModels
{
    /// <summary>
    /// One captured face, as the face card shows it.
    /// </summary>
    public class FaceInfoViewModel : CaptureInfoViewModel
    {
        private string gender;
        private string age;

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
