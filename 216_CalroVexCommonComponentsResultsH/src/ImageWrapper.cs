namespace CalroVex.CommonComponents.ResultsHandler
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using General;
    using General.FastSerialization;
    using VideoCapture;

    /// <summary>
    /// This class saves an image attached to a data point.  This turns out to be a problem for Transitions files since Directx memory is so limited,
    /// so whether it is in directx memory or not this attached image can become inaccessible.  We have to save the image in a regular format so that it can
    /// always be accessed in the future.
    /// </summary>
    public class ImageWrapper : IVeryFastSerializable , IDataBlobAttachmentWrapper
    {
        #region Public Ctor
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="image">The image saved in a wrapper class</param>
        /// <param name="format">The format of the image that's recorded</param>
        public ImageWrapper( Image image , ImageFormat format )
            : this( image , format , DateTime.Now )
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="image">The image saved in a wrapper class</param>
        /// <param name="format">The format of the image that's recorded</param>
        /// <param name="time">the time of image recorded </param>
        public ImageWrapper(Image image , ImageFormat format , DateTime time)
        {
            // The image is encoded immediately, so the wrapper never depends on the source image
            // staying alive.
            CheckParameter.ForNull( image , "image" );
            Format = format;
            using ( MemoryStream mem = new MemoryStream( ) )
            {
                image.Save( mem , format );
                // GetBuffer returns the stream's whole internal array, which can be longer than
                // the bytes written, so Data may carry trailing zeros that are also saved.
                Data = mem.GetBuffer( );
                Recorded = time;
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="image">The image saved in a wrapper class</param>
        /// <param name="format">The format of the image that's recorded</param>
        /// <param name="storeGrayScale">Whether to store as 16 grayscale or not</param>
        public ImageWrapper(Image image , ImageFormat format , bool storeGrayScale)
        {
            CheckParameter.ForNull( image , "image" );
            Format = format;
            // Grayscale is applied only to Bmp; for other formats the flag stays false and the
            // image is saved normally.
            if ( storeGrayScale && format.Equals( ImageFormat.Bmp ) )
            {
                IsGrayScale = true;
                using (MemoryStream mem = BitmapManipulator.StoreGrayScaleImage(image))
                {
                    Data = mem.GetBuffer();
                }
            }
            else
            {
                using (MemoryStream mem = new MemoryStream())
                {
                    image.Save(mem, format);
                    Data = mem.GetBuffer();
                }
            }
            // This overload always stamps the current time, unlike the overload that takes a time
            // argument.
            Recorded = DateTime.Now;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="image">The image saved in a wrapper class</param>
        /// <param name="format">The format of the image that's recorded</param>
        /// <param name="storeGrayScale">Whether to store as 16 grayscale or not</param>
        /// <param name="time">The recorded time for image</param>
        public ImageWrapper( Image image , ImageFormat format , bool storeGrayScale , DateTime time )
        {
            CheckParameter.ForNull( image , "image" );
            Format = format;
            if ( storeGrayScale && format.Equals( ImageFormat.Bmp ) )
            {
                IsGrayScale = true;
                using ( MemoryStream mem = BitmapManipulator.StoreGrayScaleImage( image ) )
                {
                    Data = mem.GetBuffer( );
                }
            }
            else
            {
                using ( MemoryStream mem = new MemoryStream( ) )
                {
                    image.Save( mem , format );
                    Data = mem.GetBuffer( );
                }
            }
            Recorded = time;
        }
        /// <summary>
        /// Ctor
        /// </summary>
        public ImageWrapper()
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The recorded image format on disk
        /// </summary>
        public ImageFormat Format
        {
            // Formats outside the six stored ones become Bmp when assigned, so reading Format back
            // may not equal the value that was set.
            get
            {
                return ToImageFormat( _storedFormat );
            }

            private set
            {
                _storedFormat = FromImageFormat( value );
            }
        }

        /// <summary>
        /// Is the recorded image 16 color gray scale or not
        /// </summary>
        public bool IsGrayScale
        {
            get; private set;
        }
        /// <summary>
        /// The time when the image was recorded
        /// </summary>
        public DateTime Recorded
        {
            get; set;
        }

        /// <summary>
        /// The length of the image
        /// </summary>
        public Int32 DataLength
        {
            get
            {
                return Data != null ? Data.Length : 0;
            }
        }
        /// <summary>
        /// The raw binary data of the image
        /// </summary>
        public Byte[] Data
        {
            get;
            private set;
        }

        /// <summary>
        /// Do we need to load our blob data again?
        /// </summary>
        public bool DataNeedsLoading
        {
            get { return false; }
        }

        /// <summary>
        /// The helper to get an image out of the class
        /// </summary>
        /// <returns>The recorded image</returns>
        public Image GetImage( )
        {
            // Data is null on a default-constructed wrapper, and the MemoryStream constructor
            // throws on null.
            using ( MemoryStream mem = new MemoryStream( Data ) )
            {
                if ( IsGrayScale )
                {
                    return BitmapManipulator.GetGrayScaleImage(mem);
                }

                 // A new MemoryStream already starts at position 0, so this seek only guards
                 // position in the non-grayscale path.
                 mem.Seek(0, SeekOrigin.Begin);
                 using (var img = new Bitmap(mem))
                 {
                     // The image is copied so the result does not depend on the stream, which is
                     // disposed on return; GDI+ needs a stream to stay open for the lifetime of a
                     // Bitmap created from it.
                     return new Bitmap(img);
                 } 
            }
        }
        #endregion

        #region helper enum

        /// <summary>
        /// Helper enum to help persist the image format information
        /// using only integral types
        /// </summary>
        private enum StoredImageFormat
        {
            /// <summary>
            /// Bitmap Format.
            /// </summary>
            Bmp,
            /// <summary>
            /// Jpeg format
            /// </summary>
            JPeg,
            /// <summary>
            /// png format
            /// </summary>
            Png,
            /// <summary>
            /// gif format
            /// </summary>
            Gif,
            /// <summary>
            /// tiff format
            /// </summary>
            Tiff,
            /// <summary>
            /// wmf format
            /// </summary>
            Wmf
        }

        #endregion

        #region private helpers for image format

        /// <summary>
        /// A helper function to convert the image format read from disk to an 
        /// ImageFormat which .Net can understand.
        /// </summary>
        /// <param name="format">The format to convert</param>
        /// <returns>The requested image format</returns>
        private static ImageFormat ToImageFormat( StoredImageFormat format )
        {
            switch ( format )
            {
                case StoredImageFormat.Gif:
                    return ImageFormat.Gif;
                case StoredImageFormat.JPeg:
                    return ImageFormat.Jpeg;
                case StoredImageFormat.Png:
                    return ImageFormat.Png;
                case StoredImageFormat.Tiff:
                    return ImageFormat.Tiff;
                case StoredImageFormat.Wmf:
                    return ImageFormat.Wmf;
            }
            // Unknown or out-of-range stored values fall back to Bmp.
            return ImageFormat.Bmp;
        }

        /// <summary>
        /// A helper function to convert the image format read from disk to an 
        /// ImageFormat which .Net can understand.
        /// </summary>
        /// <param name="format">The format to convert</param>
        /// <returns>The requested image format</returns>
        private static StoredImageFormat FromImageFormat( ImageFormat format )
        {
            if ( format.Equals( ImageFormat.Gif ) )
            {
                return StoredImageFormat.Gif;
            }
            else if ( format.Equals( ImageFormat.Png ) )
            {
                return StoredImageFormat.Png;
            }
            else if ( format.Equals( ImageFormat.Jpeg ) )
            {
                return StoredImageFormat.JPeg;
            }
            else if ( format.Equals( ImageFormat.Tiff ) )
            {
                return StoredImageFormat.Tiff;
            }
            else if ( format.Equals( ImageFormat.Wmf ) )
            {
                return StoredImageFormat.Wmf;
            }

            return StoredImageFormat.Bmp;
        }

        #endregion

        #region private helpers for serialization
        /// <summary>
        /// Gets the Id of this object type for serialization
        /// </summary>
        private Int16 ObjectTypeId
        {
            get
            {
                return 8692;
            }
        }

        /// <summary>
        /// Do contents read.
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        /// <param name="thisVersion">The version of our serialized object</param>
        private void FastReadContent( BinaryReader reader , Byte thisVersion )
        {
            // The field order must match FastWriteContent: format as Int32, length as Int64, the
            // bytes, then version-dependent fields.
            _storedFormat = ( StoredImageFormat )reader.ReadInt32( );
            Int64 dataLength = reader.ReadInt64( );
            // The length is written as Int64 but a byte array is limited to Int32 indexing, so
            // values outside 0 to Int32.MaxValue are rejected.
            if ( dataLength < 0 || dataLength > Int32.MaxValue )
            {
                throw new InvalidDataException( "Invalid image data length." );
            }
            Stream stream = reader.BaseStream;
            if ( stream.CanSeek )
            {
                // On seekable streams the length is clamped to the bytes remaining, e.g. a claimed
                // 1000 bytes with 600 left reads 600.
                dataLength = Math.Min( dataLength , Math.Max( 0L , stream.Length - stream.Position ) );
            }
            Data = reader.ReadBytes( ( int ) dataLength );

            // Version 1 and 2 data carry no timestamp, so they load as DateTime.MinValue.
            Recorded = DateTime.MinValue;
            
            // Version 2 added the grayscale flag and version 3 added the recorded ticks, so older
            // streams stop reading earlier.
            if (thisVersion > 1)
            {
                IsGrayScale = reader.ReadBoolean();
                if (thisVersion > 2)
                {
                    var tickCount = reader.ReadInt64();
                    Recorded = new DateTime( tickCount );
                    
                }
            }
            
        }

        /// <summary>
        /// Do the content write
        /// </summary>
        /// <param name="writer">The writer to write to</param>
        private void FastWriteContent( BinaryWriter writer )
        {
            // Store our format
            writer.Write( (Int32)_storedFormat );
            // write lengths
            writer.Write( (Int64) Data.Length );
            writer.Write( Data );
            // Always writes the newest layout, which matches Version 3.
            writer.Write(IsGrayScale);
            writer.Write(Recorded.Ticks);
        }
        #endregion
        #region  IVeryFastSerializable Members

        /// <summary>
        /// Do the De-serialization.
        /// </summary>
        /// <param name="reader">The reader to read from</param>
        /// <param name="log">The log for logging output</param>
        /// <param name="o">How to de-encrypt </param>
        /// <returns>Whether the read was complete </returns>
        public Boolean FastRead( BinaryReader reader , IFastSerializationLog log , Object o )
        {
            CheckParameter.ForNull( reader , "reader" );

            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2( ObjectTypeId , Version , reader , log , this );

            Byte thisVersion;
            Int32 dataLength;

            Boolean isThere = helper.PreRead( out thisVersion , out dataLength );
            if ( isThere )
            {
                FastReadContent( reader , thisVersion );
                helper.PostRead( );
            }
            return isThere;
        }

        /// <summary>
        /// Do the Serialization
        /// </summary>
        /// <param name="writer">Stream to write to</param>
        /// <param name="o">How to encrypt </param>
        public void FastWrite( BinaryWriter writer , Object o )
        {
            CheckParameter.ForNull( writer, "writer" );
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2( ObjectTypeId , Version , writer );
            
            helper.PreWrite( );
            FastWriteContent( writer );
            helper.PostWrite( );
        }

        #endregion

        /// <summary>
        /// Gets the version of this serializer
        /// </summary>
        /// <value>Current version</value>
        private Byte Version
        {
            // Raising this version requires a matching thisVersion branch in FastReadContent.
            get { return 3; }
        }

        #region Instance members

        /// <summary>
        /// Our persisted image format
        /// </summary>
        private StoredImageFormat _storedFormat;

        #endregion
    }
}
