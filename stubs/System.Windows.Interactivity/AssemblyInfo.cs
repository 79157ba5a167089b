// Stand-in for System.Windows.Interactivity (not served here): maps the XAML namespace to the stand-in types.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
