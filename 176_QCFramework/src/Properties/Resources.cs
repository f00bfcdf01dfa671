using System.Drawing;

namespace QCFramework.Properties
{
    /// <summary>
    /// The images of the QC framework's buttons and status bar. The image data is not in the
    /// tree, so each is an empty (transparent) bitmap of its button's size.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank()
        {
            return new Bitmap(64, 64);
        }

        internal static Bitmap back1 => Blank();
        internal static Bitmap DSC2500 => Blank();
        internal static Bitmap home => Blank();
        internal static Bitmap info => Blank();
        internal static Bitmap info_pressed => Blank();
        internal static Bitmap open_close => Blank();
        internal static Bitmap reset_auto => Blank();
        internal static Bitmap settings => Blank();
        internal static Bitmap settings_pressed => Blank();
        internal static Bitmap signals => Blank();
        internal static Bitmap signals_pressed => Blank();
        internal static Bitmap start => Blank();
        internal static Bitmap stop => Blank();
        internal static Bitmap temp_icon => Blank();
        internal static Bitmap utilities_pressed => Blank();
    }
}
