/*
 * Declares the user32 SetWindowPos call and its flags, for moving, sizing and ordering a window by
 * its handle.
 */
using System;
using System.Runtime.InteropServices;

namespace ZalveRex.SSCXL.Panel.Classes
{
    /// <summary>
    /// Window placement calls from user32.
    /// </summary>
    public static class PInvoke
    {
        /// <summary>
        /// The flags combine with OR; for example, SWP_NOSIZE | SWP_NOZORDER moves a window but
        /// keeps its size and stacking order.
        /// </summary>
        [Flags]
        public enum SetWindowPosFlags : uint
        {
            SWP_NOSIZE = 0x0001,
            SWP_NOMOVE = 0x0002,
            SWP_NOZORDER = 0x0004,
            SWP_NOACTIVATE = 0x0010,
            SWP_SHOWWINDOW = 0x0040
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, SetWindowPosFlags uFlags);
    }
}
