namespace DorriRo.Control.Common
{
    /// <summary>
    /// Normal is 0, so an unset ButtonType field means Normal.
    /// </summary>
    public enum ButtonType
    {
        Normal,     //一般按钮
        Icon,       //图标按钮
        Text,       //带文字按钮
        IconText    //图标文字按钮
    }
}
