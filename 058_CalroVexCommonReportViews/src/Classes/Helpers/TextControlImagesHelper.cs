using System.Diagnostics;
using System.Linq;

using TXTextControl;

namespace CalroVex.Common.ReportViews.Classes.Helpers {
    /// <summary>
    /// Writes the image count, then one trace line per image with its ID and name.
    /// </summary>
    internal class TextControlImagesHelper : TextControlHelperBase {
        /// <summary>
        /// Collects the nonzero image IDs already in the document and passes them on with the
        /// caller's IDs; images with ID 0 are left out.
        /// </summary>
        public override int GenerateUnusedId(IFormattedText control, System.Collections.Generic.IList<int> ids) {
            return GenerateUnusedId(control.Images.Cast<Image>()
                .Where((i) => i.ID != 0)
                .Select(image => image.ID).ToList(), ids);
        }

        public override void DumpIds(IFormattedText control, string title) {
            Trace.WriteLine(title + " Images count =" + control.Images.Count);
            foreach (Image image in control.Images) {
                Trace.WriteLine("Image ID=" + image.ID + ", Image Name=" + image.Name);
            }
        }
    }
}
