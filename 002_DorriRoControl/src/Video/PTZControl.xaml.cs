/*
 * Code-behind for the PTZ control view, which creates its own view model and binds the view to it.
 */
using System.Windows.Controls;

namespace DorriRo.Control.Video;
/// <summary>
/// PTZControl.xaml 的交互逻辑
/// </summary>
public partial class PTZControl : UserControl
{
    public PTZControlViewModel Model { get; }

    public PTZControl()
    {
        InitializeComponent();
        Model = new PTZControlViewModel();
        DataContext = Model;
    }
}
