/*
 * Holds which scalar pool a scalar view shows and serializes that one value. Read lets
 * FastSerializationReadHelper2 check the stored type id and version, and reads the pool only when
 * they are compatible. Write hands the type id, version and FastWriteContent to
 * Functions.WriteObject. Both lock on Key, so a read and a write on the same instance never
 * overlap.
 */
using System;
using System.Linq;
using System.IO;
using Immutable2;
using CalroVex.Utils;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace Trios.ScalarView
{
  public class ScalarsDataSettings : AppViewSettingsChunkBase
  {
    private ResultsScalarPoolType _scalarPoolType;

    private const Int16 ObjectTypeId = 0x2402; // 9218 = ScalarDataSettings
    private const byte Version = 1;

    public ScalarsDataSettings()
    {
      // Needed for construction by serializer.
    }

    public ScalarsDataSettings(ResultsScalarPoolType scalarPoolType)
    {
      _scalarPoolType = scalarPoolType;
    }

    public ResultsScalarPoolType ScalarPoolType
    {
      get { return _scalarPoolType; }
    }

    public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
      lock (Key)
      {
          var readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
          byte localVersion;
          int remainingSize;
          // When PreRead reports an incompatible header, no content is read, PostRead is skipped
          // and false is returned.
          bool compatible = readHelper.PreRead(out localVersion, out remainingSize);
          if (compatible)
          {
              FastReadContent(reader);
              readHelper.PostRead();
          }
          return compatible;
      }
    }

    public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
    {
       lock (Key)
       {
          return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId,Version,FastWriteContent);
       }
    }

    private void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      // The pool is written as its integer value, tagged with both the local enum type and the
      // legacy file-format enum type.
      writer.WriteEnumField(entityId, Fields.ScalarPoolType, typeof(ResultsScalarPoolType), typeof(CalroVex.Common.LegacyTriFileFormat.ResultsScalarPoolType), (int) _scalarPoolType, TargetFormatFlags.All);
    }

    private void FastReadContent(BinaryReader reader)
    {
      // The legacy stream holds a raw Int32, cast straight to the enum without a range check.
      _scalarPoolType = (ResultsScalarPoolType)reader.ReadInt32();
    }
  }
}
