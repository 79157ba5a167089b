using System.Windows;
using System.Windows.Controls;

namespace DorriRo.Control.Marker
{
	/// <summary>
	/// Interaction logic for InfoMarker.xaml
	/// </summary>
	public partial class InfoMarker : UserControl
    {
		/// <summary>
		/// Draws a single white line, and its visual states define no animations.
		/// </summary>
		public InfoMarker()
		{
			this.InitializeComponent();
		}
	}
}
