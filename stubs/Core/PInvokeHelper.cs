// Stand-in for the host application's core library (torneTec.SystemDesk.Core): the user32 window
// style calls.
using System;
using System.Runtime.InteropServices;

namespace torneTec.SystemDesk.Core
{
    /// <summary>
    /// Reads window values through GetWindowLongPtr in 64-bit processes and GetWindowLong
    /// otherwise; writes always go through the 32-bit SetWindowLong.
    /// </summary>
    public static class PInvokeHelper
    {
        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern int GetWindowLong32(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr", SetLastError = true)]
        private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong32(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// user32 exports GetWindowLongPtr only in 64-bit processes.
        /// </summary>
        public static IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex)
        {
            return IntPtr.Size == 8 ? GetWindowLongPtr64(hWnd, nIndex) : new IntPtr(GetWindowLong32(hWnd, nIndex));
        }

        public static int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong)
        {
            return SetWindowLong32(hWnd, nIndex, dwNewLong);
        }
    }
}
