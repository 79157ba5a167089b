namespace DorriRo.Control.RollControl
{
    public enum TextDirection
    {
        /// <summary>
        /// 从下往上
        /// </summary>
        Top,
        /// <summary>
        /// 从上往下
        /// </summary>
        Bottom,
        /// <summary>
        /// 从右往左
        /// </summary>
        Left,
        /// <summary>
        /// 从左往右
        /// </summary>
        Right,
        /// <summary>
        /// Center has value 4, after the four scrolling directions; Top is 0 and the default.
        /// </summary>
        Center

    }
}
