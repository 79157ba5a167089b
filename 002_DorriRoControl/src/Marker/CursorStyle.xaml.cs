using System.Windows.Controls;

namespace DorriRo.Control.Marker
{
	/// <summary>
	/// Interaction logic for CursorStyle.xaml
	/// </summary>
	public partial class CursorStyle : UserControl
    {
        /// <summary>
        /// Shows a cursor image and has no logic beyond its XAML.
        /// </summary>
        public CursorStyle()
		{
			this.InitializeComponent();
		}
	}
}
