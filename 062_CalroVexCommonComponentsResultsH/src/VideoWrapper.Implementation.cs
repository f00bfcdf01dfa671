/*
 * Holds a video attachment's bytes, format, index, timestamp and optional value list for the fast
 * serialization framework. The bytes come from a file or stream at construction. Read does not
 * load them; it records where their length prefix sits and skips past the data. ForceIntoMemory
 * later reopens the file and reads the bytes into Data. Write records the same position through
 * the writer, and DataNeedsLoading tracks whether the bytes are still outstanding.
 */
using System;
using System.Drawing.Imaging;
using System.IO;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.VideoCapture;

namespace CalroVex.CommonComponents.ResultsHandler
{
  public class VideoWrapper : IWritable, ILegacyFormatReadable, IPartiallyLoadedAttachmentWrapper, IDataBlobAttachmentWrapper
  {
    private Byte[] _data = null;
    /// <summary>
    /// Stream offset of the Int64 length prefix that comes before the video bytes. Both read and
    /// write set it, and ForceIntoMemory seeks to it.
    /// </summary>
    private Int64 DataPosition { get; set; }

    public VideoWrapper(String fileName, AttachmentVideoFormat format, VideoWrapperValueList valueList)
    {
      CheckParameter.ForNullOrEmpty(fileName, "fileName");
      Format = format;
      // A missing file gives an empty video instead of an error, and DataLength stays 0.
      if (File.Exists(fileName))
      {
        using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        {
          LoadStreamIntoMemory(stream);
        }
      }
      else
      {
        _data = new Byte[0];
      }
      ValueList = valueList;
    }

    public VideoWrapper(Stream data, AttachmentVideoFormat format, VideoWrapperValueList valueList)
    {
      Format = format;
      this.LoadStreamIntoMemory(data);
      ValueList = valueList;
    }
    /// <summary>
    /// Copies from the stream's current position to its end. Length is read to size the buffer, so
    /// the stream must support Length, which in practice means it must be seekable.
    /// </summary>
    private void LoadStreamIntoMemory(Stream data)
    {
      using (var memory = new MemoryStream())
        {
          memory.Capacity = (int)data.Length;
          data.CopyTo(memory);
          _data = memory.ToArray();
          DataLength = _data.Length;
        }
    }

    public VideoWrapper()
    {
    }

    #region IVideoWrapper Members

    public AttachmentVideoFormat Format { get; set; }

    public VideoWrapperValueList ValueList { get; set;}

    public DateTime Recorded { get; set; }

    public Int32 Index { get; set; }

    public Int32 DataLength { get; private set; }

    public Byte[] Data
    {
      get { return _data;}
    }

    #endregion

    #region IDataBlobWrapper

    public bool DataNeedsLoading { get; private set; }

    /// <summary>
    /// fileName must be the file that Read came from, because DataPosition is an offset into it.
    /// Returns true when nothing needs loading or when the load worked. Returns false, and leaves
    /// the data unloaded, if the length stored at that offset differs from DataLength.
    /// </summary>
    public bool ForceIntoMemory(String fileName)
    {
          bool succeeded = true;
      if (DataNeedsLoading)
      {
        try
        {
          using (FileStream fs = new FileStream(fileName,FileMode.Open,FileAccess.Read))
          {
            using (BinaryReader reader = new BinaryReader(fs))
            {
            
              reader.BaseStream.Seek(DataPosition,SeekOrigin.Begin);
              Int32 dataSize = (Int32)reader.ReadInt64();
              if (dataSize == DataLength)
              {
                if (DataLength>0)
                {
                  _data = reader.ReadBytes(DataLength);
                }
                DataNeedsLoading = false;
              }
              else
              {
                succeeded = false;
              }
            }
          }
        }
        catch (Exception)
        {
          throw;
        }
      }
      return succeeded;
    }
    #endregion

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
        // The header version is passed on so that FastReadContent knows whether the version 2
        // trailer is present.
        FastReadContent(reader, thisVersion, log, 0);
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
    /// Leaves the reader positioned after the whole record even though the video bytes are skipped.
    /// This keeps the fields and objects that follow readable.
    /// </summary>
    void FastReadContent(BinaryReader reader, Int32 thisVersion, IFastSerializationLog log, object o)
    {
      Format = (AttachmentVideoFormat)reader.ReadInt32();
      Index = reader.ReadInt32();

      // This is the position of the length prefix, not of the bytes, so that ForceIntoMemory can
      // read the length again and compare it.
      DataPosition = reader.BaseStream.Seek(0,SeekOrigin.Current);
      Int64 storedLength = reader.ReadInt64();
      CheckStoredLength(reader, storedLength);
      DataLength = (Int32)storedLength;
      if (DataLength>0)
      {
        reader.BaseStream.Seek(DataLength,SeekOrigin.Current);
      }
      //thrash the loaded byte[] if it was loaded up from somewhere else (this can happen when we cache stuff during import
      _data = new Byte[0];
      // A zero-length video needs no later load.
      DataNeedsLoading = (DataLength>0);

      Int64 ticks = reader.ReadInt64();
      Recorded = new DateTime(ticks);

      //this is the old data
      Boolean containsLegacyData = reader.ReadBoolean();
      if (containsLegacyData)
      {
        ValueList = new VideoWrapperValueList();
        ValueList.Read(reader, log, o);
      }
      // Version 2 records end with a Boolean and a string. They are read only to move past them,
      // and they match the false and empty string that FastWriteContent writes.
      if (thisVersion > 1)
      {
        Boolean containGained = reader.ReadBoolean();
        String thinger = reader.ReadString();
      }
      //we dropped the values themselves since we didn't care about them.
    }

    /// <summary>
    /// Throws for a negative length, for a length beyond Int32.MaxValue, and, on a seekable stream,
    /// for a length larger than the bytes remaining. This keeps the Seek that skips the data from
    /// running past the end of the stream.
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
    /// Fields are written in the order FastReadContent reads them: format, index, length and data,
    /// ticks, the legacy-data flag with an optional value list, then the version 2 trailer. An
    /// instance that was read from a file holds an empty array until ForceIntoMemory runs, so
    /// writing it before that writes zero bytes.
    /// </summary>
    void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      writer.WriteEnumField(entityId, Fields.AttachmentVideoFormat,
        typeof(AttachmentVideoFormat), typeof(Common.LegacyTriFileFormat.AttachmentVideoFormat), (Int32) Format,
        TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);

      writer.WriteField(entityId, Fields.IndexInt32, Index, TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);

      // Captured before the length field, so it points at the same prefix that Read stores in
      // DataPosition.
      DataPosition = writer.GetLegacyFormatStreamPosition();
      writer.WriteField(entityId, Fields.CountInt64, (Int64) Data.Length,
        TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);
      writer.WriteExternalDataField(entityId, Fields.BinaryData, this.Data, Guid.NewGuid().ToString("n"),
        TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);
      writer.WriteFieldAsTicks(entityId, Fields.LocalTimestamp, this.Recorded,
        TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);

      VideoWrapperValueList valueList = this.ValueList;
      Boolean containsLegacyData = (valueList!=null);
      // This flag exists only in the legacy stream. The entity form links the value list through
      // the VideoWrapperValues field instead.
      writer.WriteLegacyFormatOnly(containsLegacyData);
      if (containsLegacyData)
      { 
        EntityId? valuesEntityId = valueList.Write(writer, null, null, null);
        writer.WriteField(entityId, Fields.VideoWrapperValues, valuesEntityId);
      }

      writer.WriteLegacyFormatOnly(false);
      writer.WriteLegacyFormatOnly(string.Empty);
    }

    #region Private Fields

    private Int16 ObjectTypeId
    {
      get { return 8692; }
    }
    private Byte Version
    {
      get { return 2; }
    }



    #endregion
  }
}
