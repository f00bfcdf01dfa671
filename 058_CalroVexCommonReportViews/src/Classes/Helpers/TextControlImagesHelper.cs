using System.Diagnostics;

using TXTextControl;

namespace CalroVex.Common.ReportViews.Classes.Helpers {
    /// <summary>
    /// Writes the image count, then one trace line per image with its ID and name.
    /// </summary>
    internal class TextControlImagesHelper : TextControlHelperBase {
        public override void DumpIds(IFormattedText control, string title) {
            Trace.WriteLine(title + " Images count =" + control.Images.Count);
            foreach (Image image in control.Images) {
                Trace.WriteLine("Image ID=" + image.ID + ", Image Name=" + image.Name);
            }
        }
    }
}
