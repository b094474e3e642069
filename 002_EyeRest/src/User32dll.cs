/*
 * Declares the user32.dll functions used by the program through P/Invoke. ScenaMax uses GetDC and
 * ReleaseDC on the screen DC for its gamma ramp calls.
 */
using System;
using System.Runtime.InteropServices;

namespace EyeRest
{
    public static class User32dll
    {
        // ShowWindow() Commands
        public const int SW_SHOWNORMAL = 1;
        /// <summary>
        /// Command values for the cmdShow argument of ShowWindowAsync.
        /// </summary>
        public const int SW_MINIMIZE = 6;

        [DllImport("user32.dll")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("user32.dll")]
        internal static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        internal static extern bool ReleaseCapture();
    }
}
