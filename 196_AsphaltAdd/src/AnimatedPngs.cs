/*
 * Loads an animated PNG embedded in the running assembly, found by adding the given name to a
 * fixed resource prefix, and returns null if the resource is missing or loading throws.
 */
using System.IO;
using System.Reflection;
using CalroVex.Utils.PNGLib;

namespace AsphaltAdd {
    public static class AnimatedPngs {
        public static APNG Get(string apngName) {
            APNG result = null;

            try {
                using (Stream imageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CalroVex.Rheology.AR.FastTrackResources.APNG." + apngName)) {
                    // GetManifestResourceStream returns null for an unknown resource name, so in
                    // that case result stays null.
                    if (imageStream != null) {
                        var buffer = new byte[imageStream.Length];
                        imageStream.Read(buffer, 0, buffer.Length);
                        result = new APNG(buffer);
                    }
                }
            } catch { 
              // ignored
            }

            return result;
        }
    }
}
