/*
 * Declares a control that shows an image with its point number or informational text, plus integer
 * brightness and contrast and an active document.
 */
using System.Drawing;

namespace CalroVex.Utils
{
  public interface IPointImageDisplayControl
  {
    int Brightness { get; set; }
    int Contrast { get; set; }
    IAppDoc ActiveDocument { get; set; }
    void ShowImage(Image image, int pointNumber);
    void ShowInformationText(string text);
  }
}
