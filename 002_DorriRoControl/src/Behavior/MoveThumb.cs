/*
 * Drags a marker by mouse. On each drag step the thumb takes the control in its DataContext, that
 * control's parent, and the MarkerModel bound to the parent. It then shifts the model by the drag
 * offset, but only while IsEdit is true.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DorriRo.Model.Marker;

namespace DorriRo.Control.Behavior
{
    /// <summary>
    /// 移动游标 -- 基于鼠标拖拽移动
    /// </summary>
    public class MoveThumb : Thumb
    {
        public MoveThumb()
        {
            this.DragDelta += new DragDeltaEventHandler(MoveThumb_DragDelta);
        }

        /// <summary>
        /// 拖拽 处理逻辑
        /// </summary>
        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            //当前按钮对象
            System.Windows.Controls.Control designerItem = this.DataContext as System.Windows.Controls.Control;
            // If any link in this chain is missing or of another type, the handler does nothing.
            if (designerItem != null)
            {
                //按钮的外层对象
                System.Windows.Controls.Control designer = designerItem.Parent as System.Windows.Controls.Control;
                if (designer != null)
                {
                    //按钮 ViewModel 数据对象
                    MarkerModel item = designer.DataContext as MarkerModel;
                    if (item != null && item.IsEdit)    //只有是编辑模式时才打开移动功能
                    {
                        //按钮的 X 坐标
                        double pointX = Canvas.GetLeft(designer) + e.HorizontalChange;
                        //按钮的 Y 坐标
                        double pointY = Canvas.GetTop(designer) + e.VerticalChange;
                        // Canvas.Left 100 plus a HorizontalChange of 5 gives X 105. The parent
                        // needs Left and Top set, because their WPF default of NaN would make X
                        // and Y NaN.
                        item.X = pointX;
                        item.Y = pointY;
                        item.ChangeRelationPlayer(); //标点移动时修改父级对应的子集播放器坐标
                        item.Move(e.HorizontalChange, e.VerticalChange);
                    }
                }
            }
        }
    }
}
