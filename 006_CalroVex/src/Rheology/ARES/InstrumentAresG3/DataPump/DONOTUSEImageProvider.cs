/*
 * Test image source: each capture returns a new 500×100 bitmap showing a counter that rises by one
 * per call, starting at 1; it has no control panel, and capture always reports enabled while the
 * setter is ignored.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal sealed class DONOTUSEImageProvider : IImageProvider
    {
        private long m_lastValue;

        public Panel ImageControlPanel => throw new System.NotSupportedException();

        public bool CaptureEnabled { get => true; set { } }

        public Image CreateCopyOfLastCapturedImage()
        {
            Bitmap rtnImage = new Bitmap(500, 100, PixelFormat.Format24bppRgb);
            using (Graphics graphics = Graphics.FromImage(rtnImage))
            {
                graphics.FillRectangle(SystemBrushes.Window, 0, 0, 500, 100);
                graphics.DrawString((++m_lastValue).ToString(System.Globalization.CultureInfo.InvariantCulture),
                    SystemFonts.DialogFont,
                    SystemBrushes.WindowText, 0, 0);
            }
            // The bitmap is new on every call, so the caller receives it and must dispose it.
            return rtnImage;
        }
    }
}
