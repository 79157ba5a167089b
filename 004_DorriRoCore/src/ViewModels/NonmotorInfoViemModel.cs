namespace DorriRo.Core.ViewModels
{
    /// <summary>
    /// One captured non-motor vehicle, as the non-motor card shows it.
    /// </summary>
    public class NonmotorInfoViemModel : CaptureInfoViewModel
    {
        private string nonmotorType;
        private string upperColor;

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
