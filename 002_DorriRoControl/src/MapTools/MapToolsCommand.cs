namespace DorriRo.Control.MapTools
{
    /// <summary>
    /// 地图工具命令枚举
    /// </summary>
    public enum MapToolsCommand
    {
        /// <summary>
        /// Nomal is 0, so an unset command means the normal state.
        /// </summary>
        Nomal,  //正常状态
        Up, //放大
        Down,   //缩小
        Rect,   //方形
        Region, //区域
        Ellipse,    //椭圆
        Line,   //直线
        Reload, //重置
    }
}
