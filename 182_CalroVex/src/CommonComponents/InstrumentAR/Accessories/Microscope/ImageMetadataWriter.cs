using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// Opens an image file, lets GDI+ property items be set on it, and saves back to the same path.
    /// Dispose releases the bitmap.
    /// </summary>
    public class ImageMetadataWriter : IDisposable
    {
        //http://www.exif.org/Exif2-2.PDF #5.6.4 and #5.6.8
        // 270  Image description.
        // 272  Model string that equipment used for the capture.
        public const int PropertyTagImageDescription = 0x010E;
        public const int PropertyTagEquipModel = 0x0110;

        public const int PropertyTagXResolution = 0x011a;
        public const int PropertyTagYResolution = 0x011b;

        // http://www.adobe.com/devnet/tiff/pdfs/TIFF6.pdf Required by Exif 2.2A_Exif.pdf (4.6.4.C-h on page 44)
        // 34855 IsoSpeed, type short
        public const int PropertyTagExifExposureTime = 0x829A;
        public const int PropertyTagExifUserComment = 0x9286;
        public const int PropertyTagExifIsoSpeed = 0x8827;

        private const int PropertyTagTypeByte = 1;
        private const int PropertyTagTypeAscii = 2;
        private const int PropertyTagTypeShort = 3;
        private const int PropertyTagTypeLong = 4;
        private const int PropertyTagTypeRational = 5;
        private const int PropertyTagTypeUndefined = 7;
        private const int PropertyTagTypeSlong = 9;
        private const int PropertyTagTypeSRational = 10;

        Bitmap Bitmap
        {
            get; set;
        }

        string FileName
        {
            get; set;
        }
        public ImageMetadataWriter(string fileName)
        {
            FileName = fileName;
            // The Bitmap is read from an in-memory copy so the source file stays free for saving.
            Bitmap = new Bitmap(new MemoryStream(File.ReadAllBytes(fileName)));
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Tiff")]
        [SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes")]
        public void Save()
        {
            if (Bitmap != null)
            {
                Bitmap.Save(FileName);
            }
        }

        public void AddProperty(int id, string text)
        {
            //It's really lousy from me but there wasn't an easy way to initialize with reflection 
            var item = (PropertyItem) FormatterServices.GetUninitializedObject(typeof(PropertyItem));
            
            item.Id = id;
            item.Type = PropertyTagTypeAscii;
            // The ASCII type counts a terminating zero. Value holds the text followed by that
            // zero byte, as in the static overload.
            item.Len = text.Length + 1;
            item.Value = Encoding.ASCII.GetBytes(text + "\0");
            Bitmap.SetPropertyItem(item);
        }

        public static void AddProperty(int id, string text, Image image)
        {
            //It's really lousy from me but there wasn't an easy way to initialize with reflection 
            var item = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));

            item.Id = id;
            item.Type = PropertyTagTypeAscii;
            // The array is one byte longer than the text and zero-filled, so the value ends with
            // the zero terminator that the ASCII type expects.
            var actualBytes = new byte[text.Length + 1];
            Encoding.ASCII.GetBytes(text, 0, text.Length, actualBytes, 0);
            item.Value = actualBytes;
            item.Len = item.Value.Length;
            image.SetPropertyItem(item);
        }

        public static void AddProperty(int id, uint shortValue, Image image)
        {
            //It's really lousy from me but there wasn't an easy way to initialize with reflection 
            var item = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));

            item.Id = id;
            item.Type = PropertyTagTypeShort;
            // The value holds a single two-byte short, with Len 2.
            item.Len = 2;
            var bytes = BitConverter.GetBytes((ushort)shortValue);
            item.Value = bytes;
            image.SetPropertyItem(item);
        }

        public static void AddProperty(int id, uint numerator,uint denominator, Image image)
        {
            //It's really lousy from me but there wasn't an easy way to initialize with reflection 
            var item = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));

            item.Id = id;
            item.Type = PropertyTagTypeRational;
            // A rational is a 4-byte numerator followed by a 4-byte denominator, in the byte order
            // of BitConverter.
            item.Len = 8; // for two integers
            var bytes = new byte[8];
            var numeratorBytes = BitConverter.GetBytes(numerator);
            var denominatorBytes = BitConverter.GetBytes(denominator);
            numeratorBytes.CopyTo(bytes, 0);
            denominatorBytes.CopyTo(bytes, 4);
            item.Value = bytes;
            image.SetPropertyItem(item);
        }

        /// <summary>
        /// Overwrites the first 8 bytes of an existing item, which must already be present in the
        /// image.
        /// </summary>
        public static void ReplaceProperty(int id, uint numerator, uint denominator, Image image)
        {
            var item = image.GetPropertyItem(id);
            var numeratorBytes = BitConverter.GetBytes(numerator);
            var denominatorBytes = BitConverter.GetBytes(denominator);
            
            Array.Copy(numeratorBytes, 0, item.Value, 0, 4);
            Array.Copy(denominatorBytes, 0, item.Value, 4, 4);

            image.SetPropertyItem(item);
        }

        public void GetProperties()
        {
            PropertyItem item = null;
            foreach (var propertyItem in Bitmap.PropertyItems)
            {
                if (item == null)
                {
                    item = propertyItem;
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:DebugUnusedQueries")]
        [SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes")]
        public static void GetProperties(Bitmap bitmap)
        {
            PropertyItem item = null;
            foreach (var propertyItem in bitmap.PropertyItems)
            {
                if (item == null)
                {
                    item = propertyItem;
                }
            }
        }

        public static void SetImageResolution(Bitmap bitmap, double objectiveCalibrationValue)
        {
            // objectiveCalibrationValue times 25400 gives the resolution per inch. For example,
            // 0.01 gives 254. Zero falls back to 96 dpi.
            var resolution = objectiveCalibrationValue.IsZeroish() ? 96f : (float)(objectiveCalibrationValue) * 25400;
            bitmap.SetResolution(resolution, resolution);
        }

        public void Dispose()
        {
            if (Bitmap != null)
            {
                Bitmap.Dispose();
                Bitmap = null;
            }
        }
    }
}
