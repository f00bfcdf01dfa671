/*
 * Persists view settings for the heat capacity calibration tab as an empty legacy object. Write
 * emits only a header and footer tagged with the type id and version. Read checks that header
 * through a read helper and consumes nothing in between. Both run under the base class's Key lock.
 */
using System;
using System.IO;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.HeatCapacity
{
  public sealed class HeatCpCalSettings : AppViewSettingsBase
  {
    #region fields
    /// <summary>
    /// Set once in the constructor; Read and Write both pass it to the serializer, so the stored
    /// object is matched against this same id on load.
    /// </summary>
    private readonly short objTypeId;
    #endregion

    #region Constructors

    public HeatCpCalSettings()
      : base(29)
    {
      objTypeId = 13636;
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
        // PostRead runs only when PreRead succeeds; otherwise false is returned and the read is
        // not finished.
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
        return Functions.WriteLegacyObjectHeaderAndFooterOnly(writer, ObjectTypeId, Version, context);
      }
    }
    #endregion
  }
}
