/*
 * Stores an image as encoded bytes so it can be attached to results and saved or loaded through
 * the fast serialization framework. ImageHelper builds Attachment objects around an ImageWrapper,
 * and it recovers an Image from either that wrapper or a FastISerializableWrapper. The
 * constructors encode the image once into Data, using BitmapManipulator's grayscale storage for
 * Bmp when asked, and GetImage decodes the bytes again on demand. Read and Write move the format,
 * bytes, grayscale flag and timestamp through the serialization helpers, and the record layout
 * grows by version.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.VideoCapture;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;

using EntityId=CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId;


namespace CalroVex.CommonComponents.ResultsHandler
{
  public static class ImageHelper
  {
    public static Attachment MakeAttachment(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
    {
      CheckParameter.ForNull(image, "image");
      ImageWrapper wrapped = new ImageWrapper(image, format);
      Attachment attachment = new Attachment(AttachmentType.Image, wrapped);

      return attachment;
    }

    public static Attachment MakeAttachment(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format,bool storeGrayScale)
    {
      CheckParameter.ForNull(image, "image");
      ImageWrapper wrapped = new ImageWrapper(image, format, storeGrayScale);
      Attachment attachment = new Attachment(AttachmentType.Image, wrapped);

      return attachment;
    }

    /// <summary>
    /// Returns null for null input and for any object that is neither wrapper. A
    /// FastISerializableWrapper gives back its wrapped object only if that object is an Image. An
    /// ImageWrapper decodes a new Image on each call.
    /// </summary>
    public static Image ExtractImage(Object pointData)
    {
      System.Drawing.Image returnImage = null;
      if (pointData != null)
      {
        FastISerializableWrapper fw = pointData as FastISerializableWrapper;
        if (fw != null)
        {
          returnImage = fw.Wrapped as System.Drawing.Image;
        }
        else
        {
          ImageWrapper iw = pointData as ImageWrapper;
          if (iw != null)
          {
            returnImage = iw.GetImage();
          }
        }
      }
      return returnImage;
    }
  }


  public class ImageWrapper : IWritable, ILegacyFormatReadable, IDataBlobAttachmentWrapper
  {
    public enum StoredImageFormat
    {
      Bmp = 0,
      JPeg = 1,
      Png = 2,
      Gif = 3,
      Tiff = 4,
      Wmf = 5
    }

    /// <summary>
    /// The format is held as this enum instead of an ImageFormat so that it can be written as an
    /// Int32. The Format property converts between the two in both directions.
    /// </summary>
    private StoredImageFormat _storedFormat;

    public ImageWrapper(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
      : this(image, format, DateTime.Now)
    {}

    /// <summary>
    /// Recorded is taken from time. This constructor has no grayscale option, so IsGrayScale stays
    /// false.
    /// </summary>
    public ImageWrapper(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format, System.DateTime time)
    {
      CheckParameter.ForNull(image, "image");


      Format = format;
      using (MemoryStream arrayStream = new MemoryStream())
      {
        image.Save(arrayStream, format);
        Data = arrayStream.ToArray();
        Recorded = time;
      }
    }

    public ImageWrapper(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format, bool storeGrayScale)
    {
      CheckParameter.ForNull(image, "image");


      Format = format;
      // Grayscale storage applies only when the flag is set and the format is Bmp. For any other
      // format the flag is ignored, the image is saved normally and IsGrayScale stays false.
      if (storeGrayScale && format.Equals(ImageFormat.Bmp))
      {
        this.IsGrayScale = true;
        using (MemoryStream streamMade = BitmapManipulator.StoreGrayScaleImage(image))
        {
          Data = streamMade.ToArray();
        }
      }
      else
      {
        using (MemoryStream arrayStream = new MemoryStream())
        {
          image.Save(arrayStream, format);
          Data = arrayStream.ToArray();
        }

      }
      this.Recorded = System.DateTime.Now;
    }

    public ImageWrapper(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format, bool storeGrayScale, System.DateTime time)
    {
      CheckParameter.ForNull(image, "image");


      Format = format;
      if (storeGrayScale && format.Equals(ImageFormat.Bmp))
      {
        this.IsGrayScale = true;
        using (MemoryStream streamMade = BitmapManipulator.StoreGrayScaleImage(image))
        {
          Data = streamMade.ToArray();
        }
      }
      else
      {
        using (MemoryStream arrayStream = new MemoryStream())
        {
          image.Save(arrayStream, format);
          Data = arrayStream.ToArray();
        }
      }
      this.Recorded = time;
    }

    /// <summary>
    /// Creates an empty instance for Read to fill in. Until then Data stays null and DataLength
    /// reports 0.
    /// </summary>
    public ImageWrapper()
    {
    }

    #region IImageWrapper Members

    /// <summary>
    /// Formats other than the five named in StoredImageFormat are stored as Bmp. For example,
    /// setting ImageFormat.Icon and reading Format back gives ImageFormat.Bmp.
    /// </summary>
    public ImageFormat Format
    {
      get { return ToImageFormat(_storedFormat); }
      private set { _storedFormat = FromImageFormat(value); }
    }

    public bool IsGrayScale { get; private set; }

    public DateTime Recorded { get; set; }

    #endregion

    #region IDataBlobWrapper

    public Int32 DataLength
    {
      get { return Data != null ? Data.Length : 0; }
    }

    public Byte[] Data { get; private set; }

    public Boolean DataNeedsLoading
    { get { return false; } }

    #endregion

    /// <summary>
    /// Data must already be set. Grayscale data goes back through BitmapManipulator, which decodes
    /// the layout it wrote. Other data is copied into a new Bitmap before return, because a Bitmap
    /// loaded from a stream needs that stream open for its whole life and this stream is disposed
    /// on exit. The caller owns the returned image.
    /// </summary>
    public System.Drawing.Image GetImage()
    {
      using (MemoryStream arrayStream = new MemoryStream(Data))
      {
        if (this.IsGrayScale)
        {
          return BitmapManipulator.GetGrayScaleImage(arrayStream);
        }
        else
        {
          arrayStream.Seek(0, SeekOrigin.Begin);
          using (Bitmap bitMap = new Bitmap(arrayStream))
          {
            return new Bitmap(bitMap);
          }
        }
      }
    }
    #region IReadable Members
    public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
      CheckParameter.ForNull(reader, "reader");

      FastSerializationReadHelper2 fsrr =
        new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

      Byte thisVersion;
      Int32 thisSize2;

      bool succeeded = fsrr.PreRead(out thisVersion, out thisSize2);

      if (succeeded)
      {
        // The version read from the header decides which trailing fields FastReadContent expects.
        this.FastReadContent(reader, thisVersion);
        fsrr.PostRead();
      }

      return succeeded;
    }

    #endregion

    #region IWritable Members

    public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
    {
      return Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse,
        ObjectTypeId, Version, FastWriteContent);
    }

    #endregion

    /// <summary>
    /// The layout is an Int32 format, an Int64 length and the bytes, then a grayscale Boolean from
    /// version 2 and Int64 ticks from version 3. A version 1 or 2 record leaves Recorded at
    /// DateTime.MinValue. A version 1 record leaves IsGrayScale as it was.
    /// </summary>
    void FastReadContent(BinaryReader reader, Byte thisVersion)
    {
      _storedFormat = (StoredImageFormat)reader.ReadInt32();
      Int64 ilength = reader.ReadInt64();
      // The length is checked before the cast to Int32. This way a corrupt length can neither
      // overflow the cast nor ask for more bytes than remain.
      CheckStoredLength(reader, ilength);
      Data = reader.ReadBytes((Int32)ilength);
      this.Recorded = DateTime.MinValue;

      if (thisVersion > 1)
      {
        this.IsGrayScale = reader.ReadBoolean();
        if (thisVersion > 2)
        {
          Int64 iTicks = reader.ReadInt64();
          this.Recorded = new DateTime(iTicks);
        }
      }
    }

    /// <summary>
    /// Throws InvalidDataException for a negative length, for a length beyond Int32.MaxValue, and,
    /// on a seekable stream, for a length larger than the bytes left. For example, with Position
    /// 100 and Length 150 only 50 bytes remain, so a length of 60 throws.
    /// </summary>
    private static void CheckStoredLength(BinaryReader reader, Int64 length)
    {
      Stream stream = reader.BaseStream;
      if (length < 0 || length > Int32.MaxValue ||
          (stream.CanSeek && length > stream.Length - stream.Position))
      {
        throw new InvalidDataException("Stored data length is out of range.");
      }
    }

    /// <summary>
    /// Writes every field of the version 3 layout in the order FastReadContent reads them. The
    /// binary data goes out as an external field under a new random name on each write. Data must
    /// not be null here.
    /// </summary>
    void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      writer.WriteEnumField(entityId, Fields.StoredImageFormat,
        typeof(StoredImageFormat), typeof(Common.LegacyTriFileFormat.StoredImageFormat), (Int32)_storedFormat,
        TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);

      writer.WriteField(entityId, Fields.CountInt64, (Int64)Data.Length,
        TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);
      writer.WriteExternalDataField(entityId, Fields.BinaryData, this.Data, Guid.NewGuid().ToString("n"),
        TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);
      writer.WriteField(entityId, Fields.IsGrayScale, this.IsGrayScale,
        TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);
      writer.WriteFieldAsTicks(entityId, Fields.LocalTimestamp, this.Recorded,
        TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);
    }

    #region Private Fields

    private Int16 ObjectTypeId
    {
      get { return 8692; }
    }
    /// <summary>
    /// Writes always use version 3. On read, older records are handled by skipping the fields that
    /// later versions added.
    /// </summary>
    private Byte Version
    {
      get { return 3; }
    }


    #endregion

    /// <summary>
    /// Bmp and any value not listed fall through to the default and map to ImageFormat.Bmp.
    /// </summary>
    private static ImageFormat ToImageFormat(StoredImageFormat format)
    {
      switch (format)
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
        default:
          return ImageFormat.Bmp;
      }
    }

    /// <summary>
    /// ImageFormat.Equals compares the format Guid, so a separately built ImageFormat with the same
    /// Guid still matches. Anything that does not match becomes Bmp.
    /// </summary>
    private static StoredImageFormat FromImageFormat(ImageFormat format)
    {
      if (format.Equals(ImageFormat.Gif))
        return StoredImageFormat.Gif;
      else if (format.Equals(ImageFormat.Png))
        return StoredImageFormat.Png;
      else if (format.Equals(ImageFormat.Jpeg))
        return StoredImageFormat.JPeg;
      else if (format.Equals(ImageFormat.Tiff))
        return StoredImageFormat.Tiff;
      else if (format.Equals(ImageFormat.Wmf))
        return StoredImageFormat.Wmf;
      else
        return StoredImageFormat.Bmp;
    }
  }
}
