/*
 * Converts a System.Drawing icon into a WPF ImageSource by way of a GDI bitmap handle, which is
 * freed once the WPF bitmap source has been created from it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Drawing;
using System.ComponentModel;
using System.Windows;

namespace torneTec.SystemDesk.DialogFoundationWPF.DialogBase
{
    internal static class IconUtilities
    {
        [DllImport("gdi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Converts the icon to an ImageSource object that is usable within WPF.
        /// </summary>
        public static ImageSource ToImageSource(this Icon icon)
        {
            Bitmap bitmap = icon.ToBitmap();
            IntPtr hBitmap = bitmap.GetHbitmap();
            // The managed Bitmap can be disposed here because GetHbitmap returns a separate GDI
            // handle that the caller owns.
            bitmap.Dispose();

            ImageSource wpfBitmap =
                Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
            // A failed delete throws a Win32Exception, which carries the last Win32 error captured
            // through SetLastError.
            if (!DeleteObject(hBitmap))
            {
                throw new Win32Exception();
            }

            return wpfBitmap;
        }
    }
}
