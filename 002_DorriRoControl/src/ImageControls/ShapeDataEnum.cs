/*
 * Names a set of icon shapes as enum members, with None first and a Geometry suffix on every other
 * name.
 */
using System.Windows;
using System.Windows.Media;

namespace DorriRo.Control.ImageControls
{
    /// <summary>
    /// Values start at 0 and rise by one in declaration order. Adding or moving a member changes
    /// the number of every member after it.
    /// </summary>
    public enum ShapeDataEnum
    {
        /// <summary>
        /// None is 0, which is the value an unassigned field of this type holds.
        /// </summary>
        None,
        CalendarGeometry,
        DeleteGeometry,
        DeleteFillCircleGeometry,
        CloseGeometry,
        DownGeometry,
        UpGeometry,
        ClockGeometry,
        LeftGeometry,
        RightGeometry,
        RotateLeftGeometry,
        EnlargeGeometry,
        ReduceGeometry,
        DownloadGeometry,
        SaveGeometry,
        WindowsGeometry,
        FullScreenGeometry,
        FullScreenReturnGeometry,
        SearchGeometry,
        UpDownGeometry,
        WindowMinGeometry,
        EyeOpenGeometry,
        EyeCloseGeometry,
        WindowRestoreGeometry,
        WindowMaxGeometry,
        AudioGeometry,
        BubbleTailGeometry,
        StarGeometry,
        AddGeometry,
        SubGeometry,
        WarningGeometry,
        InfoGeometry,
        ErrorGeometry,
        SuccessGeometry,
        FatalGeometry,
        AskGeometry,
        AllGeometry,
        DragGeometry,
        PaletteGeometry,
        LineGeometry,
        RectangleGeometry,
        CircularGeometry,
        /// <summary>
        /// As the last member, this one has the value 42.
        /// </summary>
        CloseCircleOutlineGeometry
    }
}
