/*
 * Code-behind for a panel whose button toggles its parent StackPanel between the Collapsed and
 * Expanded visual states, with transitions. The isExpand flag starts true, so the first click
 * collapses the panel, and the flag flips after each state change.
 */
using System.Windows;
using System.Windows.Controls;

namespace DorriRo.Control.Marker
{
    /// <summary>
    /// MarkerToolPanel.xaml 的交互逻辑
    /// </summary>
    public partial class MarkerToolPanel : UserControl
    {
        private bool isExpand = true;    //是否是展开

        public MarkerToolPanel()
        {
            InitializeComponent();
            this.Style = (Style)this.FindResource("MarkerToolPanelStyle");
        }

        #region 内部函数
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            StackPanel sp = button.Parent as StackPanel;

            if(isExpand)
            {
                VisualStateManager.GoToElementState(sp, "Collapsed", true);
            }
            else
            {
                VisualStateManager.GoToElementState(sp, "Expanded", true);
            }

            isExpand = !isExpand;
        }
        #endregion
    }
}
