/*
 * Turns hexadecimal picture data into an image once, when the record is built, and draws that
 * image stretched to the record's size. The hex text is decoded to bytes, and the definition's
 * picture type picks the decoder: bitmaps are built pixel by pixel into a 32 bit ARGB bitmap, and
 * TA symbols are read as a metafile. When no image can be built, the field stays null; the record
 * still takes up its size in layout but draws nothing. The record owns the image and releases it
 * in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace CalroVex.CommonComponents.General.RichText
{
    /// <summary>
    /// A picture in rich text: a device dependent bitmap, or a TA symbol held as a metafile, given
    /// as hexadecimal data. A monochrome bitmap is drawn in the colour of the text around it.
    /// </summary>
    public class RichTextRecordPicture : RichTextRecord, IDisposable
    {
        /// <summary>
        /// Null when the data was empty, undefined or unreadable, and after Dispose; Draw checks
        /// for this.
        /// </summary>
        private Image _image;

        public RichTextRecordPicture(PointF position, SizeF size, string data, PictureDefinition pictureDefinition, Color color,
            int lineNumber, int riseY, StringAlignment horizontalAlignment, Graphics graphics)
            : base(position, size, color, lineNumber, riseY, horizontalAlignment)
        {
            // With no definition the type is Unknown, and CreateImage then also returns null.
            PictureType = pictureDefinition != null ? pictureDefinition.PictureType : PictureType.Unknown;
            _image = CreateImage(HexToBytes(data), pictureDefinition, color);
        }

        public PictureType PictureType { get; private set; }

        public override bool IsPicture
        {
            get { return true; }
        }

        /// <summary>
        /// A picture stands on the base line with its bottom.
        /// </summary>
        public override float GetBaseLine(Graphics graphics)
        {
            // AlignToBase sets the top to lineTop + lineBase - Size.Height + RiseY. With lineTop
            // 10, lineBase 12, height 16 and no rise, the top lands at 6 and the bottom at 22, on
            // the base line.
            return Size.Height;
        }

        public override void Draw(Graphics graphics, PointF startPosition, RectangleF bounds)
        {
            if (_image == null)
            {
                return;
            }

            // The image is scaled to Size, whatever its own pixel width and height.
            graphics.DrawImage(_image, new RectangleF(startPosition.X + Position.X, startPosition.Y + Position.Y, Size.Width, Size.Height));
        }

        public void Dispose()
        {
            if (_image != null)
            {
                _image.Dispose();
                // Clearing the field makes a second Dispose, and any later Draw, do nothing.
                _image = null;
            }
        }

        private static Image CreateImage(byte[] bytes, PictureDefinition definition, Color color)
        {
            if (definition == null || !definition.IsDefined || bytes.Length == 0)
            {
                return null;
            }

            switch (definition.PictureType)
            {
                case PictureType.DeviceDependentBitmap:
                case PictureType.DeviceIndependentBitmap:
                    return CreateBitmap(bytes, definition, color);
                case PictureType.TASymbol:
                    // A malformed metafile stream throws one of the two exceptions caught below;
                    // it becomes a null image instead of failing the whole parse.
                    try
                    {
                        return new Metafile(new MemoryStream(bytes));
                    }
                    catch (ArgumentException)
                    {
                        return null;
                    }
                    catch (ExternalException)
                    {
                        return null;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Rows are stored top down, WidthInBytes each. In a monochrome bitmap a clear bit is
        /// drawn in the text colour and a set bit is left transparent; 24 and 32 bit pixels are
        /// blue, green, red; other depths have no palette, so a zero pixel takes the text colour.
        /// </summary>
        private static Bitmap CreateBitmap(byte[] bytes, PictureDefinition definition, Color color)
        {
            int width = definition.Width;
            int height = definition.Height;
            int stride = definition.WidthInBytes;
            int bitsPerPixel = definition.BitsPerPixel;
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);

            for (int y = 0; y < height; y++)
            {
                int rowStart = y * stride;
                for (int x = 0; x < width; x++)
                {
                    Color pixel;
                    switch (bitsPerPixel)
                    {
                        case 1:
                            int byteIndex = rowStart + x / 8;
                            // Data shorter than the rows need stops the fill here, and the pixels
                            // not yet reached keep whatever the new bitmap held.
                            if (byteIndex >= bytes.Length)
                            {
                                return bitmap;
                            }

                            // Bits are read from the most significant end: pixel x is tested with
                            // 0x80 >> (x % 8) in byte x / 8 of the row, so x = 10 tests mask 0x20
                            // in the row's second byte.
                            bool set = (bytes[byteIndex] & (0x80 >> (x % 8))) != 0;
                            pixel = set ? Color.Transparent : color;
                            break;
                        case 24:
                        case 32:
                            // Each pixel takes bitsPerPixel / 8 bytes, 3 or 4; in 32 bit data the
                            // fourth byte is skipped, so every pixel comes out opaque.
                            int offset = rowStart + x * (bitsPerPixel / 8);
                            if (offset + 2 >= bytes.Length)
                            {
                                return bitmap;
                            }

                            pixel = Color.FromArgb(bytes[offset + 2], bytes[offset + 1], bytes[offset]);
                            break;
                        default:
                            int bitOffset = x * bitsPerPixel;
                            int index = rowStart + bitOffset / 8;
                            if (index >= bytes.Length)
                            {
                                return bitmap;
                            }

                            // Below 8 bits the pixel is shifted down from the high end of its byte
                            // and masked. At 4 bits, x = 3 gives bitOffset 12, the row's second
                            // byte, a shift of 8 - 4 - 0 = 4 and the mask 0x0F, so the high
                            // nibble. At 8 bits or more, the byte at the pixel's start is used as
                            // it is.
                            int value = bitsPerPixel < 8
                                ? (bytes[index] >> (8 - bitsPerPixel - bitOffset % 8)) & ((1 << bitsPerPixel) - 1)
                                : bytes[index];
                            pixel = value == 0 ? color : Color.Transparent;
                            break;
                    }

                    bitmap.SetPixel(x, y, pixel);
                }
            }

            return bitmap;
        }

        private static byte[] HexToBytes(string data)
        {
            List<byte> bytes = new List<byte>();
            if (string.IsNullOrEmpty(data))
            {
                return bytes.ToArray();
            }

            int high = -1;
            foreach (char character in data)
            {
                // Characters that are not hex digits, such as spaces or line breaks, are skipped
                // without breaking a digit pair, so "4F 0a" gives 0x4F, 0x0A.
                int digit = Uri.IsHexDigit(character) ? Uri.FromHex(character) : -1;
                if (digit < 0)
                {
                    continue;
                }

                // The first digit of a pair waits here as the high nibble; a lone final digit
                // never gets a partner and is dropped.
                if (high < 0)
                {
                    high = digit;
                }
                else
                {
                    bytes.Add((byte)((high << 4) | digit));
                    high = -1;
                }
            }

            return bytes.ToArray();
        }
    }
}
