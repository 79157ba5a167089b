namespace DorriRo.Control.Marker
{
    using System.Windows.Controls;

    /// <summary>
    /// PointMarker 的逻辑交互
    /// </summary>
    public partial class PointMarker : UserControl
    {
        /// <summary>
        /// 初始化 <see cref="PointMarker"/> 类的新实例。
        /// </summary>
        public PointMarker()
        {
            // Loads the XAML; markerIcon stays null until this call runs.
            this.InitializeComponent();
        }
    }
}
