namespace DorriRo.Control.ImageControls
{
    /// <summary>
    /// Values are implicit from 0, so Save is the default of an unset field.
    /// </summary>
    public enum ImageCommandType
    {
        Save,   //保存
        Enlarge,    //放大
        Narrow,     //缩小
        RawSize,    //原图尺寸
        LeftRotation,   //左旋
        RightRotation,  //右旋
        ColorPalette,   //颜色
        Clear       //清除标注
    }

    /// <summary>
    /// 用户操作行为枚举
    /// 注意：鼠标行为与键盘行为的枚举名字不可相同
    /// </summary>
    public enum OperationType
    {
        /// <summary>
        /// None is 0 and the default, so a fresh value means no tool is active.
        /// </summary>
        None,       //无操作
        Move,       //移动
        DrawLine,   //直线
        DrawPLine,  //折线
        DrawPoint,  //点
        DrawArea,   //多边形
        DrawRect,   //矩形
        DrawEllipse,//椭圆
        Font,       //文字
    }
}
