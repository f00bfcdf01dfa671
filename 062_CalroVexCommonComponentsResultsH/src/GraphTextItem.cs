/*
 * Holds a graph text item's position, id and display setting and moves them through the fast
 * serialization framework. Read wraps FastReadContent between the helper's PreRead and PostRead,
 * and the helper deals with the object header. Write passes FastWriteContent to the shared
 * WriteObject routine together with the type id and version. The legacy binary record is an Int32
 * enum, a 16-byte Guid and a second Int32 enum, and it is written in the same order that it is
 * read.
 */
using System;
using System.IO;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.ResultsHandler
{
  public class GraphTextItem : IWritable, ILegacyFormatReadable
  {
    private const int SerializationVersion = 1;

    public GraphTextItem(GraphTextPosition position, Guid id, GraphTextShow whenToShow)
    {
      Position = position;
      Id = id;
      WhenToShow = whenToShow;
    }

    /// <summary>
    /// Parameterless construction leaves the fields for Read to fill in. It sets WhenToShow to
    /// Screen, while Position and Id keep their default values.
    /// </summary>
    public GraphTextItem()
    {
      WhenToShow = GraphTextShow.Screen;
    }

    #region IGraphTextItem Members

    public GraphTextPosition Position { get; set; }

    public Guid Id { get; set; }

    public GraphTextShow WhenToShow { get; set; }

    #endregion

    #region Private methods

    private short ObjectTypeId
    {
      get { return 8672; }
    }

    /// <summary>
    /// Reads the fields in the order FastWriteContent writes them. The result is always true, so a
    /// short or bad record shows up only as an exception from the reader or the Guid constructor.
    /// </summary>
    private bool FastReadContent(BinaryReader reader)
    {
      Position = (GraphTextPosition)reader.ReadInt32();
      Id = new Guid(reader.ReadBytes(16));
      WhenToShow = (GraphTextShow)reader.ReadInt32();
      return true;
    }

    private void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      writer.WriteEnumField(entityId, Fields.GraphTextPosition,
        typeof(GraphTextPosition), typeof(Common.LegacyTriFileFormat.GraphTextPosition), (Int32)Position,
        TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);
      writer.WriteField(entityId, Fields.GraphTextId, Id, TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);
      writer.WriteField(entityId, Fields.GraphTextShow, (Int32)WhenToShow, TargetFormatFlags.LegacySerializationFormat | TargetFormatFlags.LegacyIdsAsText);
    }

    #endregion

    #region ILegacyReadable Members

    public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
      CheckParameter.ForNull(reader, "reader");

      FastSerializationReadHelper2 fsrr =
        new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

      Byte thisVersion;
      Int32 thisSize2;

      // PreRead reports whether the header is acceptable. The content below is read without
      // looking at the returned version or size, so every version is parsed with the same layout.
      bool succeeded = fsrr.PreRead(out thisVersion, out thisSize2);

      if (succeeded)
      {
        succeeded = FastReadContent(reader);
        // PostRead runs only after a successful PreRead and closes out the record that the helper
        // opened.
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

    #region Private Fields

    private byte Version
    {
      get { return SerializationVersion; }
    }

    #endregion
  }

}
