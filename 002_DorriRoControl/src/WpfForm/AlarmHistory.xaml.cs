/*
 * A PrilenorWindow for alarm history whose constructor only loads its XAML content.
 */
using System.Windows.Controls;
using DorriRo.Control.Windows;

namespace DorriRo.Control.WpfForm
{
    /// <summary>
    /// 告警历史记录
    /// </summary>
    public partial class AlarmHistory : PrilenorWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AlarmHistory()
        {
            InitializeComponent();
        }

    }
}
