/*
 * Keeps a list of id-keyed values for a video, each value either a double or a string, and
 * serializes that list. In the legacy binary form the list is a count followed by one text line
 * per value, and reading parses each line back through LoadValue. In the entity form each value
 * gets its own entity, holding its text and position, linked to the list's entity.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.ResultsHandler
{
  public class VideoWrapperValueList : IWritable, ILegacyFormatReadable
  {
    public VideoWrapperValueList()
      : base()
    {
      Values = new List<VideoWrapperValueBase>();
    }
    public List<VideoWrapperValueBase> Values { get; set; }
    public void Add(VideoWrapperValueBase value)
    {
      Values.Add(value);
    }
    /// <summary>
    /// Searches the list in order and returns the first value with a matching id, or null if none
    /// matches.
    /// </summary>
    public VideoWrapperValueBase Find(Guid id)
    {
      foreach (VideoWrapperValueBase current in Values)
      {
        if (current.Id==id)
        {
          return current;
        }
      }
      return null;
    }

    /// <summary>
    /// Parses one "id=value" line. Lines without '=' or with an unparsable Guid are dropped
    /// silently; the value is everything after the first '='.
    /// </summary>
    public void LoadValue(string line)
    {
      String[] split = line.Split(new[] { '=' }, 2);
      if (split.Length>1)
      {
        Guid id;
        if (Guid.TryParse(split[0],out id))
        {
          double dResult;
          // Numbers are parsed with the invariant culture, allowing exponents and thousands
          // separators. So "1,234.5" becomes the double 1234.5 whatever the machine's locale,
          // while "abc" is kept as a string value.
          if (double.TryParse(split[1],NumberStyles.Float | NumberStyles.AllowThousands,CultureInfo.InvariantCulture,out dResult))
          {
            this.Add(new VideoWrapperValueDouble() {Id = id,Value = dResult});
          }
          else
          {
            this.Add(new VideoWrapperValueString() {Id = id,Value = split[1]});
          }
        }
      }
    }

    #region IReadable Members

    public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
         CheckParameter.ForNull(reader, "reader");

      FastSerializationReadHelper2 fsrr = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

      Byte thisVersion;
      Int32 thisSize2;

      bool succeeded = fsrr.PreRead(out thisVersion, out thisSize2);

      if (succeeded)
      {
        FastReadContent(reader);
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

    void FastReadContent(BinaryReader reader)
    {
      // Replaces any existing values instead of appending to them. Lines that LoadValue rejects
      // are dropped, so the list can end up shorter than count.
      Int32 count = reader.ReadInt32();
      Values = new List<VideoWrapperValueBase>();
      for (int i = 0; i < count; i++)
      {
        String line = reader.ReadString();
        this.LoadValue(line);
      }
    }

    void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      List<VideoWrapperValueBase> listToUse = this.Values;
      Int32 thisCount = listToUse.Count;
      writer.WriteLegacyFormatOnly(thisCount);
      for (int i = 0; i < thisCount; i++)
      {
        // Each value is written as its ToString text, the form that FastReadContent passes to
        // LoadValue on the legacy read side. The index is written only to the non-legacy format,
        // where it records the order that the legacy form keeps by sequence.
        EntityId valueEntityId = writer.GetNextEntityId();
        writer.WriteField(valueEntityId, Fields.VideoWrapperValueString, listToUse[i].ToString(), TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);
        writer.WriteField(valueEntityId, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
        writer.WriteField(entityId, Fields.VideoWrapperValueEntity, valueEntityId);
      }
    }

    #region Private Fields

    private Int16 ObjectTypeId
    {
      get { return 8694; }
    }
    private Byte Version
    {
      get { return 1; }
    }

    #endregion
  }
}
