using System;
using System.Drawing;
using System.Windows.Media.Imaging;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;

namespace torneTec.SystemDesk.DialogFoundationWPF.WPFHelper
{
  /// <summary>
  /// This class provides methods for conversation of different types of images.
  /// </summary>
  public static class WPFHelper
  {
    #region BitmapToBitmapImage
    /// <summary>
    /// Converts a Windows Forms image into a WPF bitmap image.
    /// </summary>
    public static BitmapImage BitmapToBitmapImage(System.Drawing.Image img)
    {
      //See also: http://msdn.microsoft.com/en-us/library/ms742020.aspx
      //See also: http://www.codeproject.com/Questions/405239/Class-Bitmap-couldnt-be-memory-leak
      //See also: http://www.codeproject.com/Articles/25622/Memory-Leaks-using-C-NET

      if (img != null)
      {
        // The image is written to a PNG stream and BitmapImage reads it from there. The stream
        // must be rewound before EndInit, or nothing is decoded.
        BitmapImage bi = new BitmapImage();
        bi.BeginInit();
        MemoryStream ms = new MemoryStream();
        img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
        ms.Seek(0, SeekOrigin.Begin);
        // The memory stream stays attached to the BitmapImage as its source.
        bi.StreamSource = ms;
        bi.EndInit();

        return bi;
      }
      else
      {
        return null;
      }
    }
    #endregion

  }
}
