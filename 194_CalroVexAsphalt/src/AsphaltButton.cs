/*
 * Builds 84x84 button bitmaps by drawing a base image tinted to the background colour and centring
 * a named adornment resource on it, caching each finished button by name and colour. Tinted bases
 * are cached separately under "base" plus the colour, so buttons of one colour share a base.
 * Returned bitmaps are shared cache entries, so callers must not dispose them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using CalroVex.Asphalt.Properties;

namespace CalroVex.Asphalt
{
    public static class AsphaltButton
    {
        private const int ButtonSize = 84;
        private static readonly Dictionary<string, Bitmap> ButtonCache = new Dictionary<string, Bitmap>();

        public static Bitmap GetAsphaltButton(string adornmentName, Color backgroundColor)
        {
            // The key is the name followed by the colour's string form.
            var key = adornmentName + backgroundColor;
            if (!ButtonCache.ContainsKey(key))
            {
                var bitmap = new Bitmap(ButtonSize, ButtonSize, PixelFormat.Format32bppArgb);
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    var baseKey = "base" + backgroundColor;
                    if (!ButtonCache.ContainsKey(baseKey))
                    {
                        var baseResource = Resources.ButtonBase;
                        var newImage = new Bitmap(baseResource);
                        baseResource.Dispose();
                        // Black uses the base image untinted.
                        if (Color.Black != backgroundColor)
                        {
                            var untinted = newImage;
                            newImage = ReplaceColor(untinted, backgroundColor);
                            untinted.Dispose();
                        }
                        ButtonCache.Add(baseKey, newImage);
                    }
                    g.DrawImage(ButtonCache[baseKey], 0, 0);

                    var resourceObject = Resources.ResourceManager.GetObject("Adornment_" + adornmentName, CultureInfo.CurrentCulture);
                    // Without a matching adornment resource, the button is just the base.
                    if (resourceObject != null)
                    {
                        using (var resourceBitmap = (Bitmap) resourceObject)
                        using (var newImage = new Bitmap(resourceBitmap))
                        {
                            // 42 is half of ButtonSize, so the adornment is centred; a 40x30
                            // adornment is drawn at (22, 27).
                            g.DrawImage(newImage, 42 - (newImage.Width / 2), 42 - (newImage.Height / 2));
                        }
                    }
                    g.Save();
                }
                ButtonCache.Add(key, bitmap);
            }
            return ButtonCache[key];
        }

        /// <summary>
        /// Keeps each pixel's alpha and replaces its RGB with the new colour, turning the source
        /// shape into a one-colour silhouette; a pixel with alpha 128 becomes the new colour at
        /// alpha 128.
        /// </summary>
        public static Bitmap ReplaceColor(Bitmap sourceBitmap, Color newColor)
        {
            var newBitmap = new Bitmap(sourceBitmap.Width, sourceBitmap.Height);
            for (var x = 0; x < sourceBitmap.Width; x++)
            {
                for (var y = 0; y < sourceBitmap.Height; y++)
                {
                    newBitmap.SetPixel(x, y, Color.FromArgb(sourceBitmap.GetPixel(x, y).A, newColor.R, newColor.G, newColor.B));
                }
            }
            return newBitmap;
        }
    }
}
