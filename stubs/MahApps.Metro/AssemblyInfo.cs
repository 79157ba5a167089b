// Stand-in for MahApps.Metro (not served here): maps the XAML namespace to the stand-in controls.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
