using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace CalroVex.VideoCapture
{
    /// <summary>
    /// Brightness/contrast adjustment and gray-scale handling of captured images.
    /// </summary>
    public static class BitmapManipulator
    {
        /// <summary>
        /// Applies contrast and brightness (both 0..100, 50 leaves the image as it is) to the bitmap in place.
        /// </summary>
        public static void ApplyFilters(Bitmap image, int contrast, int brightness)
        {
            if (image == null)
            {
                return;
            }
            // Contrast scales around mid-gray by 0..4 (1 at 50); brightness adds -127..+127 (0 at 50).
            double c = (contrast - 50) / 50.0;
            double factor = (1 + c) * (1 + c);
            double offset = (brightness - 50) * 255 / 100.0;
            byte[] map = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                double v = ((i / 255.0 - 0.5) * factor + 0.5) * 255 + offset;
                map[i] = (byte)Math.Max(0, Math.Min(255, Math.Round(v)));
            }

            if ((image.PixelFormat & PixelFormat.Indexed) != 0)
            {
                ColorPalette palette = image.Palette;
                for (int i = 0; i < palette.Entries.Length; i++)
                {
                    Color e = palette.Entries[i];
                    palette.Entries[i] = Color.FromArgb(e.A, map[e.R], map[e.G], map[e.B]);
                }
                image.Palette = palette;
                return;
            }

            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    Color p = image.GetPixel(x, y);
                    image.SetPixel(x, y, Color.FromArgb(p.A, map[p.R], map[p.G], map[p.B]));
                }
            }
        }

        /// <summary>
        /// True if the bitmap holds gray levels only: a 16-bit gray-scale bitmap or an indexed
        /// bitmap whose palette is all gray.
        /// </summary>
        public static bool IsImageGrayScale(Bitmap image)
        {
            if (image == null)
            {
                return false;
            }
            if (image.PixelFormat == PixelFormat.Format16bppGrayScale)
            {
                return true;
            }
            if ((image.PixelFormat & PixelFormat.Indexed) == 0)
            {
                return false;
            }
            foreach (Color e in image.Palette.Entries)
            {
                if (e.R != e.G || e.G != e.B)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the image as an 8-bit gray-scale BMP file (256-entry gray palette).
        /// </summary>
        public static void WriteGrayScaleBitmap(Image image, string fileName)
        {
            using (FileStream stream = File.Create(fileName))
            {
                WriteGrayScaleBitmap(image, stream);
            }
        }

        /// <summary>
        /// Returns the image as an 8-bit gray-scale BMP (the layout WriteGrayScaleBitmap writes),
        /// in a stream positioned at its start.
        /// </summary>
        public static MemoryStream StoreGrayScaleImage(Image image)
        {
            MemoryStream stream = new MemoryStream();
            WriteGrayScaleBitmap(image, stream);
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Reads an image stored by StoreGrayScaleImage. The returned bitmap is a copy, so it does
        /// not need the stream kept open.
        /// </summary>
        public static Image GetGrayScaleImage(Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            using (Image stored = Image.FromStream(stream))
            {
                return new Bitmap(stored);
            }
        }

        /// <summary>
        /// Returns a gray-scale copy of the bitmap (gray = 0.299 R + 0.587 G + 0.114 B). With
        /// eightBitIndexed the copy is an 8-bit bitmap with a 256-entry gray palette, else a
        /// 24-bit RGB bitmap. The source is left as it is.
        /// </summary>
        public static Bitmap ConvertToGrayScale(Bitmap image, bool eightBitIndexed = false)
        {
            if (image == null)
            {
                return null;
            }
            if (eightBitIndexed)
            {
                // The stream stays open: the bitmap reads from it for as long as it lives.
                return new Bitmap(StoreGrayScaleImage(image));
            }

            Bitmap gray = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    Color p = image.GetPixel(x, y);
                    int level = (int)Math.Round(0.299 * p.R + 0.587 * p.G + 0.114 * p.B);
                    gray.SetPixel(x, y, Color.FromArgb(level, level, level));
                }
            }
            return gray;
        }

        private static void WriteGrayScaleBitmap(Image image, Stream stream)
        {
            using (Bitmap bitmap = new Bitmap(image))
            {
                int width = bitmap.Width;
                int height = bitmap.Height;
                int stride = (width + 3) / 4 * 4;
                const int headerSize = 14 + 40 + 256 * 4;
                int imageSize = stride * height;

                using (BinaryWriter writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, true))
                {
                    // BITMAPFILEHEADER
                    writer.Write((byte)'B');
                    writer.Write((byte)'M');
                    writer.Write(headerSize + imageSize);
                    writer.Write(0);
                    writer.Write(headerSize);
                    // BITMAPINFOHEADER
                    writer.Write(40);
                    writer.Write(width);
                    writer.Write(height);
                    writer.Write((short)1);
                    writer.Write((short)8);
                    writer.Write(0);
                    writer.Write(imageSize);
                    writer.Write(2835);
                    writer.Write(2835);
                    writer.Write(256);
                    writer.Write(256);
                    for (int i = 0; i < 256; i++)
                    {
                        writer.Write((byte)i);
                        writer.Write((byte)i);
                        writer.Write((byte)i);
                        writer.Write((byte)0);
                    }
                    // Rows bottom-up, each padded to 4 bytes.
                    byte[] row = new byte[stride];
                    for (int y = height - 1; y >= 0; y--)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            Color p = bitmap.GetPixel(x, y);
                            row[x] = (byte)Math.Round(0.299 * p.R + 0.587 * p.G + 0.114 * p.B);
                        }
                        writer.Write(row);
                    }
                }
            }
        }
    }
}
