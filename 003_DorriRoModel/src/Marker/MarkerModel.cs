using Prism.Mvvm;

namespace DorriRo.Model.Marker
{
    /// <summary>
    /// A marker drawn on a channel's video: its place, the camera it points at, and whether it is
    /// being edited or waits to be stored.
    /// </summary>
    public class MarkerModel : BindableBase
    {
        private int chanId;
        /// <summary>
        /// The channel the marker stands for (a camera marker or a dropped camera).
        /// </summary>
        public int ChanId
        {
            get { return chanId; }
            set { SetProperty(ref chanId, value); }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        private double x;
        public double X
        {
            get { return x; }
            set { SetProperty(ref x, value); }
        }

        private double y;
        public double Y
        {
            get { return y; }
            set { SetProperty(ref y, value); }
        }

        private bool isEdit;
        /// <summary>
        /// The marker may be dragged.
        /// </summary>
        public bool IsEdit
        {
            get { return isEdit; }
            set { SetProperty(ref isEdit, value); }
        }

        private bool isNeedSave;
        /// <summary>
        /// The marker changed and waits to be stored.
        /// </summary>
        public bool IsNeedSave
        {
            get { return isNeedSave; }
            set { SetProperty(ref isNeedSave, value); }
        }

        private int lineType;
        /// <summary>
        /// Lines: 0 solid, 1 dotted. Camera markers keep their viewing angle here.
        /// </summary>
        public int LineType
        {
            get { return lineType; }
            set { SetProperty(ref lineType, value); }
        }

        private int lineWidth;
        /// <summary>
        /// Lines: the stroke width. Camera markers keep their visible range here.
        /// </summary>
        public int LineWidth
        {
            get { return lineWidth; }
            set { SetProperty(ref lineWidth, value); }
        }

        private RelationModel relationModel;
        /// <summary>
        /// The player linked to this marker; null when none.
        /// </summary>
        public RelationModel RelationModel
        {
            get { return relationModel; }
            set { SetProperty(ref relationModel, value); }
        }

        /// <summary>
        /// Tells the views of the linked player that the marker moved, so they place it again.
        /// </summary>
        public void ChangeRelationPlayer()
        {
            RaisePropertyChanged(nameof(RelationModel));
        }

        /// <summary>
        /// Moves the linked player by the marker's drag offset, so it keeps its place beside the
        /// marker.
        /// </summary>
        public void Move(double offsetX, double offsetY)
        {
            if (RelationModel != null)
            {
                RelationModel.X += offsetX;
                RelationModel.Y += offsetY;
            }
        }
    }
}
