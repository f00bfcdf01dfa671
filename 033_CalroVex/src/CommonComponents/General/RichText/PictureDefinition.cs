namespace CalroVex.CommonComponents.General.RichText
{
    /// <summary>
    /// The parameters of a picture met in rich text (\pict with \wbitmap, \wbmbitspixel,
    /// \wbmplanes, \wbmwidthbytes, \picw, \pich, or a TA symbol). The hexadecimal data that follows
    /// is kept only once the definition is complete.
    /// </summary>
    public class PictureDefinition
    {
        public PictureDefinition()
            : this(PictureType.Unknown)
        {
        }

        public PictureDefinition(PictureType pictureType)
        {
            PictureType = pictureType;
            NumberOfPlanes = 1;
        }

        public PictureType PictureType { get; set; }

        public int BitsPerPixel { get; set; }

        public int NumberOfPlanes { get; set; }

        /// <summary>
        /// Bytes in one row of a device dependent bitmap.
        /// </summary>
        public int WidthInBytes { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// True once the type and the size are known, and for a bitmap also its row length and
        /// bits per pixel.
        /// </summary>
        public bool IsDefined
        {
            get
            {
                switch (PictureType)
                {
                    case PictureType.DeviceDependentBitmap:
                    case PictureType.DeviceIndependentBitmap:
                        return Width > 0 && Height > 0 && WidthInBytes > 0 && BitsPerPixel > 0;
                    case PictureType.TASymbol:
                        return Width > 0 && Height > 0;
                    default:
                        return false;
                }
            }
        }
    }
}
