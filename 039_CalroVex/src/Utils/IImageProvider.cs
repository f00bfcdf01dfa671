/*
 * Declares a WinForms panel for image display, a copy of the last captured image and a capture
 * switch; the extended variant adds a stored-image control and two view titles.
 */
using System.Windows.Forms;

namespace CalroVex.Utils
{
  public interface IImageProvider
  {
    Panel ImageControlPanel { get; }

    System.Drawing.Image CreateCopyOfLastCapturedImage();
    bool CaptureEnabled { get; set; }
  }

  public interface IImageProviderExtended : IImageProvider
  {
    IPointImageDisplayControl StoredImageControl { get; }
    string LiveViewTitle { get; }
    string StoredViewTitle { get; }
  }
}
