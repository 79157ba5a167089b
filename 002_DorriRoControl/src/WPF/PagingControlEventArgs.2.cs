using System.Windows;

namespace DorriRo.Control.WPF
{
    /// <summary>
    /// 分页控件事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void PagingControlEventHandler(object sender, PagingControlEventArgs e);
}
