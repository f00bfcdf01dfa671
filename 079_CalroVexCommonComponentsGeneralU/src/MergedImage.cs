/*
 * Overlays one bitmap on a base image or icon and returns the result as a new 16x16 Icon. Both
 * overloads draw into a temporary 16x16 bitmap and hand it to IconFromBitmap. That method converts
 * the bitmap through a native icon handle and copies it into a managed Icon so the handle can be
 * freed.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;


namespace CalroVex.CommonComponents.GeneralUI
{
    public static class MergedImage
    {
        public static Icon MakeMergedIcon(Image mainImage, Bitmap bitmapToMerge)
        {
            using (var bitmap = new Bitmap(16, 16))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.DrawImage(mainImage, new Rectangle(0, 0, 16, 16));
                    // MakeTransparent with no argument clears every pixel of the overlay's
                    // lower-left color, so the base shows through. This changes the caller's
                    // bitmap.
                    bitmapToMerge.MakeTransparent();
                    g.DrawImage(bitmapToMerge, new Rectangle(0, 0, 16, 16));
                }

                return IconFromBitmap(bitmap);
            }
        }

        public static Icon MakeMergedIcon(Icon geometryIcon, Bitmap bitmapToMerge)
        {
            using (var bitmap = new Bitmap(16, 16))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.DrawIcon(geometryIcon, new Rectangle(0, 0, 16, 16));
                    bitmapToMerge.MakeTransparent();
                    g.DrawImage(bitmapToMerge, new Rectangle(0, 0, 16, 16));
                }

                return IconFromBitmap(bitmap);
            }
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        private static Icon IconFromBitmap(Bitmap bitmap)
        {
            IntPtr hIcon = bitmap.GetHicon();
            try
            {
                using (Icon temp = Icon.FromHandle(hIcon))
                {
                    // Copies the icon so the returned Icon no longer depends on hIcon, which the
                    // finally block destroys.
                    return new Icon(temp, new Size(16, 16));
                }
            }
            finally
            {
                // DestroyIcon is in user32, which only Windows has.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    DestroyIcon(hIcon);
            }
        }

    }
}
