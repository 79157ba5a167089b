/*
 * Routed event arguments for paging, with a matching handler delegate. They carry a page size, a
 * 1-based page index and the inclusive 1-based row range derived from them.
 */
using System.Windows;

namespace DorriRo.Control.WPF
{
    public class PagingControlEventArgs : RoutedEventArgs
    {
        public PagingControlEventArgs(int size, int index)
        {
            PageSize = size;
            PageIndex = index;
            // For size 20 and index 3 this gives rows 41 to 60. The range is computed only here,
            // so changing PageSize or PageIndex later does not update it.
            StartIndex = (PageIndex - 1) * PageSize + 1;
            EndIndex = (PageIndex - 1) * PageSize + PageSize;
        }

        public int PageSize { get; set; }

        public int PageIndex { get; set; }

        public int StartIndex { get; set; }

        public int EndIndex { get; set; }

    }

    /// <summary>
    /// 分页控件事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void PagingControlEventHandler(object sender, PagingControlEventArgs e);
}
