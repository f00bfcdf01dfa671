/*
 * Persists view settings for the T1 calibration tab as an empty legacy object. Write emits only a
 * header and footer carrying this type id and version 1. Read validates that header with a read
 * helper and finishes the read only when the header check passes. Both sides lock on the base Key.
 */
using System;
using System.IO;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.T1
{
  public sealed class T1CalSettings : AppViewSettingsBase
  {
    #region fields
    private readonly short objTypeId;
    #endregion

    #region Constructors

    public T1CalSettings():base(60)
    {
      // Write and Read both pass this same value to the serializer, so it must stay identical on
      // both sides for stored settings to load.
      objTypeId = 13637;
    }

    #endregion

    #region properties

    private Int16 ObjectTypeId
    {
      get { return objTypeId; }
    }

    private byte Version
    {
      get { return 1; }
    }
    #endregion

    #region methods

    public override Boolean Read(BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, Object o)
    {
      lock (Key)
      {
        FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

        Byte fileObjVersion;
        Int32 bytesRead;
        Boolean success = helper.PreRead(out fileObjVersion, out bytesRead);
        if (success)
        {
          helper.PostRead();
        }
        return success;
      }
    }

    public override CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? Write(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, Object context, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? entityIdToUse = null, Keyword elementKeyword = null)
    {
      lock (Key)
      {
        // Returns the entity id produced by the legacy header and footer writer, with no body
        // written between them.
        return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
      }
    }
    #endregion
  }
}
