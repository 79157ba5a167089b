/*
 * Click handlers on this user control edit the PointMarkerModel in Model and keep its
 * RelationModel in step with it. Color and type menu items write their Tag into Model and then
 * copy that value to RelationModel when one is set. Direction items pass the parsed Tag only to
 * RelationModel.ChangeDirection. Model must be assigned before any click.
 */
using System.Windows;
using System.Windows.Controls;
using DorriRo.Animation;
using DorriRo.Model;
using DorriRo.Model.Marker;

namespace DorriRo.Control.Marker
{
    /// <summary>
    /// PointRelationMarker.xaml 的交互逻辑
    /// </summary>
    public partial class PointRelationMarker : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// 地图点标注模型
        /// </summary>
        public PointMarkerModel Model { get; set; }

        public PointRelationMarker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 颜色点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ColorMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem btn = sender as MenuItem;
            if (btn != null)
            {
                if (this.Model.MarkerColor != btn.Tag.ToString())
                {
                    this.Model.MarkerColor = btn.Tag.ToString();
                }
                // The related marker takes the model's color even when the model's own color did
                // not change, so clicking the current color brings a mismatched relation back in
                // line.
                if (this.Model.RelationModel != null)
                {
                    if (this.Model.RelationModel.MarkerColor != this.Model.MarkerColor)
                    {
                        this.Model.RelationModel.MarkerColor = this.Model.MarkerColor;
                    }
                }
            }
        }

        /// <summary>
        /// 类型点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TypeMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem btn = sender as MenuItem;
            if (btn != null)
            {
                // Both sides are compared as text, so type 2 and Tag "2" match and no parse
                // happens.
                if (this.Model.MarkerType.ToString() != btn.Tag.ToString())
                {
                    // The Tag must be integer text, or int.Parse throws.
                    this.Model.MarkerType =int.Parse( btn.Tag.ToString());
                }
                if (this.Model.RelationModel != null)
                {
                    if (this.Model.RelationModel.MarkerType != this.Model.MarkerType)
                    {
                        this.Model.RelationModel.MarkerType = this.Model.MarkerType;
                    }
                }
            }
        }


        /// <summary>
        /// 方向点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DirectionMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem btn = sender as MenuItem;
            if (btn != null)
            {
                // The Tag is parsed before the RelationModel check, so non-integer text throws
                // even when no relation exists.
                int direction = int.Parse(btn.Tag.ToString());
                if (this.Model.RelationModel != null)
                {
                    // Model itself keeps its direction; only the related model changes.
                    this.Model.RelationModel.ChangeDirection(direction);
                }
            }
        }

    }
}
