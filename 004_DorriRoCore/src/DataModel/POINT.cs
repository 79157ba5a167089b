using System.Runtime.InteropServices;

namespace DorriRo.Core.DataModel
{
    /// <summary>
    /// A Win32 point in screen pixels.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;

        public int Y;
    }
}
