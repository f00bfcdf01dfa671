/*
 * View settings for a scalar pool view that own one ScalarsDataSettings child and expose it
 * through the base DataSettings property. Read checks the header, then FastReadContent reads a
 * presence flag, the nested data settings when that flag is set, and finally an obsolete flag.
 * Write mirrors that order: the presence flag, the nested object linked by its entity id, then a
 * false obsolete flag. Read and Write both lock on Key.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace Trios.ScalarView
{
  public class ScalarsViewSettings : AppViewSettingsBase
  {
    private ScalarsDataSettings _localDataSettings;

    private const Int16 ObjectTypeId = 0x2401; // 9217 = ScalarsViewSettings
    private const byte Version = 1;

    /// <summary>
    /// With no pool given, FileScalars is used.
    /// </summary>
    public ScalarsViewSettings()
      : this(ResultsScalarPoolType.FileScalars)
    {
    }

    public ScalarsViewSettings(ResultsScalarPoolType scalarPoolType)
        : base((int)CalroVex.Utils.AppViewType.ScalarPool)
    {
      _localDataSettings = new ScalarsDataSettings(scalarPoolType);
      // The base class sees the same instance, so both references must be kept in step.
      DataSettings = _localDataSettings;
    }

    public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
      lock (Key)
      {
        var readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
        byte localVersion;
        int remainingSize;
        bool isCompatible = readHelper.PreRead(out localVersion, out remainingSize);
        if (isCompatible)
        {
          // The nested object's compatibility becomes the overall result, and PostRead still runs
          // either way.
          isCompatible = FastReadContent(reader, log, o);
          readHelper.PostRead();
        }
        return isCompatible;
      }
    }

    public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
    {
      lock (Key)
      {
        return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
      }
    }

    private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
    {
      bool isCompatible = true;

      // This flag pairs with the presence flag written first in FastWriteContent.
      bool hasDataSettings = reader.ReadBoolean();
      if (hasDataSettings)
      {
        _localDataSettings = new ScalarsDataSettings();
        isCompatible = _localDataSettings.Read(reader, log, o);
      }
      else
      {
        _localDataSettings = null;
      }
      // With no data settings stored, DataSettings is cleared to null.
      DataSettings = _localDataSettings;

      // Only this flag is consumed here; FastWriteContent always writes false for it.
      bool hasTypeSettingsSize = reader.ReadBoolean();
      if (hasTypeSettingsSize)
      {
        // Obsolete...
      }

      return isCompatible;
    }

    private void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      bool hasDataSetting = DataSettings != null;
      writer.WriteLegacyFormatOnly(hasDataSetting);

      if (hasDataSetting)
      {
        // The child is written first to obtain its entity id, which the DataSettings field then
        // refers to.
        EntityId? dataSettingsEntityId = ((IWritable)DataSettings).Write(writer, context);
        writer.WriteField(entityId, Fields.DataSettings, dataSettingsEntityId);
      }

      //Legacy...
      writer.WriteLegacyFormatOnly(false);            
    }
  }
}
