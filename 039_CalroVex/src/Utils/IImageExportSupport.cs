/*
 * Declares writing an image to a file in a System.Drawing format, getting a sized or referenced
 * Bitmap, and a change event.
 */
using System;
using System.Drawing;

namespace CalroVex.Utils
{
  public interface IImageExportSupport
  {
    bool SaveToImageFile(string fileName, System.Drawing.Imaging.ImageFormat format, int width = -1, int height = -1);
    Bitmap GetBitmap(int width = -1, int height = -1);
    Bitmap GetBitmapReference();
    event EventHandler BitmapChanged;
  }
}
