using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// The video stream of an AVI file opened by <see cref="AviManager"/>. Frames are read from the
    /// file on request: uncompressed 8 bpp frames (as AviRecorder writes them, rows bottom-up and
    /// Width bytes each) and Motion JPEG frames are supported.
    /// </summary>
    internal class VideoStream
    {
        private const uint CompressionNone = 0;
        private const uint CompressionMjpg = 0x47504A4D; // 'MJPG'

        private readonly FileStream _file;
        private readonly int _bitCount;
        private readonly uint _compression;
        private readonly List<KeyValuePair<long, int>> _frames;
        private readonly object _fileKey = new object();

        internal VideoStream(FileStream file, int width, int height, int bitCount, uint compression, double frameRate,
            List<KeyValuePair<long, int>> frames)
        {
            _file = file;
            Width = width;
            Height = height;
            _bitCount = bitCount;
            _compression = compression;
            FrameRate = frameRate;
            _frames = frames;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        /// <summary>
        /// Frames per second.
        /// </summary>
        public double FrameRate { get; private set; }

        public int CountFrames
        {
            get { return _frames.Count; }
        }

        /// <summary>
        /// Prepares frame reads. Frames are read straight from the file, so nothing is needed.
        /// </summary>
        public void GetFrameOpen()
        {
        }

        /// <summary>
        /// Ends frame reads started by <see cref="GetFrameOpen"/>.
        /// </summary>
        public void GetFrameClose()
        {
        }

        /// <summary>
        /// The frame as an 8 bpp grayscale array, rows bottom-up and Width bytes each.
        /// </summary>
        public byte[] GetBitmapData(int frameIndex)
        {
            byte[] data = ReadFrame(frameIndex);
            if (IsUncompressed8Bpp)
            {
                return data;
            }
            using (Bitmap bitmap = DecodeCompressed(data))
            {
                return ToGrayBottomUp(bitmap);
            }
        }

        /// <summary>
        /// The frame as a new bitmap (8 bpp grayscale for uncompressed frames).
        /// </summary>
        public Bitmap GetBitmap(int frameIndex)
        {
            byte[] data = ReadFrame(frameIndex);
            if (!IsUncompressed8Bpp)
            {
                return DecodeCompressed(data);
            }
            var bitmap = new Bitmap(Width, Height, PixelFormat.Format8bppIndexed);
            ColorPalette palette = bitmap.Palette;
            for (int i = 0; i < palette.Entries.Length; i++)
            {
                palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            bitmap.Palette = palette;
            BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
            try
            {
                for (int y = 0; y < Height && (y + 1) * Width <= data.Length; y++)
                {
                    Marshal.Copy(data, y * Width, new IntPtr(bitmapData.Scan0.ToInt64() + (Height - 1 - y) * bitmapData.Stride), Width);
                }
            }
            finally
            {
                bitmap.UnlockBits(bitmapData);
            }
            return bitmap;
        }

        private bool IsUncompressed8Bpp
        {
            get { return _compression == CompressionNone && _bitCount == 8; }
        }

        private byte[] ReadFrame(int frameIndex)
        {
            if (frameIndex < 0 || frameIndex >= _frames.Count)
            {
                throw new ArgumentOutOfRangeException("frameIndex");
            }
            KeyValuePair<long, int> frame = _frames[frameIndex];
            var data = new byte[frame.Value];
            lock (_fileKey)
            {
                _file.Position = frame.Key;
                int read = 0;
                while (read < data.Length)
                {
                    int count = _file.Read(data, read, data.Length - read);
                    if (count <= 0)
                    {
                        break;
                    }
                    read += count;
                }
            }
            return data;
        }

        private Bitmap DecodeCompressed(byte[] data)
        {
            if (_compression != CompressionMjpg)
            {
                throw new NotSupportedException("Only uncompressed 8 bpp and Motion JPEG AVI frames can be read.");
            }
            using (var stream = new MemoryStream(data))
            using (var image = Image.FromStream(stream))
            {
                // A copy, so the bitmap does not depend on the stream.
                return new Bitmap(image);
            }
        }

        private static byte[] ToGrayBottomUp(Bitmap bitmap)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            var result = new byte[width * height];
            using (var rgb = bitmap.Clone(new Rectangle(0, 0, width, height), PixelFormat.Format24bppRgb))
            {
                BitmapData bitmapData = rgb.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, rgb.PixelFormat);
                try
                {
                    var row = new byte[bitmapData.Stride];
                    for (int y = 0; y < height; y++)
                    {
                        Marshal.Copy(new IntPtr(bitmapData.Scan0.ToInt64() + y * bitmapData.Stride), row, 0, row.Length);
                        int offset = (height - 1 - y) * width;
                        for (int x = 0; x < width; x++)
                        {
                            // Rows are blue, green, red; the gray level is the usual luminance.
                            result[offset + x] = (byte)((row[3 * x] * 114 + row[3 * x + 1] * 587 + row[3 * x + 2] * 299) / 1000);
                        }
                    }
                }
                finally
                {
                    rgb.UnlockBits(bitmapData);
                }
            }
            return result;
        }
    }
}
