using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WpfAnimatedGif;

namespace DorriRo.Control
{
    #region LoadingControl

    /// <summary>
    /// Values count from 0 in declaration order, so inserting a member shifts every later value.
    /// </summary>
    public enum EnumLoadingType
    {
        DoubleRound,//双层旋转
        SingleRound,//单层旋转
        Win10,//win10
        Android,//安卓
        Apple,//苹果
        Cogs,//Cogs
        Normal,//方点旋转
        Lines,//线条
        Grids,//上下螺旋
        Rotate,//图片旋转
        Block,//图片过渡
        PathAnimation,//路径动画
    };

    #endregion LoadingControl
}
