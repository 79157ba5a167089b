using System.ComponentModel;

namespace DorriRo.Control.ImageControls
{
    /// <summary>
    /// Base of the annotation shape models: the shape's kind and its change notification.
    /// </summary>
    public abstract class BaseModule : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The drawing operation that makes this shape.
        /// </summary>
        public abstract OperationType ElementType { get; set; }

        /// <summary>
        /// Raises PropertyChanged for the named property.
        /// </summary>
        protected void SerPortertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
