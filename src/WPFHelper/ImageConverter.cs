/*
 * Converts an image value for WPF bindings. An ImageSource passes through unchanged, a GDI+ Icon
 * goes through its ToImageSource extension, and any other GDI+ Image goes through
 * WPFHelper.BitmapToBitmapImage. Anything else, null included, gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using torneTec.SystemDesk.DialogFoundationWPF.DialogBase;

namespace torneTec.SystemDesk.DialogFoundationWPF.WPFHelper
{
  /// <summary>
  /// Turns an element's image into an ImageSource for WPF, such as a window icon.
  /// </summary>
  public class ImageConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is ImageSource)
      {
        return value;
      }

      if (value is System.Drawing.Icon icon)
      {
        return icon.ToImageSource();
      }

      if (value is System.Drawing.Image image)
      {
        return WPFHelper.BitmapToBitmapImage(image);
      }

      return null;
    }

    /// <summary>
    /// The conversion is one way only, so converting back always gives null.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return null;
    }
  }
}
