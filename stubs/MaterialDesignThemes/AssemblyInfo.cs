// Stand-in for MaterialDesignThemes.Wpf (not served here): maps the XAML namespace to the stand-in types.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]
