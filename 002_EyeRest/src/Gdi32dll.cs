using System;
using System.Runtime.InteropServices;

namespace EyeRest
{
    /// <summary>
    /// P/Invoke declarations for gdi32 functions.
    /// </summary>
    public static class Gdi32dll
    {
        // GetDeviceCaps() Indexes
        public const int HORZRES = 8;
        public const int VERTRES = 10;

        /// <summary>
        /// Gamma ramp of a display: 256 entries a channel, red, then green, then blue, as
        /// GetDeviceGammaRamp lays them out. A copy of the struct shares its arrays.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RAMP
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public ushort[] Red;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public ushort[] Green;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public ushort[] Blue;

            /// <summary>
            /// Allocates the three channels, all 0. The argument is not used.
            /// </summary>
            public RAMP(int iUnused)
            {
                Red = new ushort[256];
                Green = new ushort[256];
                Blue = new ushort[256];
            }
        }

        [DllImport("gdi32.dll")]
        public static extern bool GetDeviceGammaRamp(IntPtr hDC, ref RAMP lpRamp);
        [DllImport("gdi32.dll")]
        public static extern bool SetDeviceGammaRamp(IntPtr hDC, ref RAMP lpRamp);
        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hDC, int nIndex);
        /// <summary>
        /// Returns the colour as 0x00BBGGRR, or 0xFFFFFFFF when the point cannot be read.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern uint GetPixel(IntPtr hDC, int x, int y);
    }
}
