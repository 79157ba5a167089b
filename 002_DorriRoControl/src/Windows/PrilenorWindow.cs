using System.Windows;

namespace DorriRo.Control.Windows
{
    /// <summary>
    /// Base window of the tool windows (marker manager, alarm history).
    /// </summary>
    public class PrilenorWindow : Window
    {
    }
}
