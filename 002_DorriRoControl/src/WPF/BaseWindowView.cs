/*
 * A window base class that creates its own view model and uses it as the data context. After the
 * window loads, pressing the left mouse button anywhere on it drags the window.
 */
using Prism.Commands;
using System.Windows;
using DorriRo.Core.Events;
namespace DorriRo.Control.WPF
{
    /// <summary>
    /// BaseWindowView.xaml 的交互逻辑
    /// </summary>
    public partial class BaseWindowView : Window
    {
        public virtual BaseWindowViewModel Model { get; set; }

        public BaseWindowView()
        {
            InitializeComponent();
            this.Model = new BaseWindowViewModel();
            this.DataContext = Model;
            // The mouse handler is attached only once Loaded fires, so dragging is not possible
            // before the window is shown.
            this.Loaded += (sender, e) =>
            {
                this.MouseDown += (x, y) =>
                {
                    // DragMove throws unless the left button is down, so other buttons pass
                    // through here without effect.
                    if (y.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                    {
                        this.DragMove();
                    }
                };
            };
        }
    }
}
