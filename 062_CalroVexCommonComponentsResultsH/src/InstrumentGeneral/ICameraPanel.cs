/*
 * Captures a System.Drawing.Image and exposes a settable CaptureEnabled flag.
 */
using System.Drawing;


namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ICameraPanel
    {
        Image CaptureImage();
        bool CaptureEnabled { get; set; }
    }
}
