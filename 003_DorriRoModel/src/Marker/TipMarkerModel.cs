namespace DorriRo.Model.Marker
{
    /// <summary>
    /// A note marker with editable text.
    /// </summary>
    public class TipMarkerModel : MarkerModel
    {
        private bool isEditTextBox;
        /// <summary>
        /// The note's text was edited.
        /// </summary>
        public bool IsEditTextBox
        {
            get { return isEditTextBox; }
            set { SetProperty(ref isEditTextBox, value); }
        }
    }
}
