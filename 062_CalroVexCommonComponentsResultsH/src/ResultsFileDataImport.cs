/*
 * Wraps a ResultsFile whose instrument range and serialization type id are fixed at construction.
 * Write and Read place the base class's own record inside an outer envelope that carries the
 * supplied type id and version 1. Both do their work while holding the lock on Key. Thermal status
 * follows from the range, and ShouldAddExperimentView always returns false.
 */
using System;
using System.IO;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
  public class ResultsFileDataImport : ResultsFile
  {
    private readonly InstrumentRange _range;
    private readonly short _objectTypeId;

    public ResultsFileDataImport(InstrumentRange range, InstrumentType type, short objectTypeId) : base(false,false)
    {
      _range = range;
      _objectTypeId = objectTypeId;
      InstrumentType = type;
    }

    public override InstrumentRange InstrumentRange 
    {
      get { return _range;}
    }

    /// <summary>
    /// Only the Thermal range counts; every other range reports false.
    /// </summary>
    public override bool IsThermalResultsFile
    {
      get { return (_range == InstrumentRange.Thermal); }
    }

    public override bool ShouldAddExperimentView()
    {
      return false;
    }

    #region IWritable Members

    public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
    {
      lock (Key)
      {
        return Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse,
          ObjectTypeId, Version, FastWriteContent);
      }
    }

    public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
      lock (Key)
      {
        FastSerializationReadHelper2 fsrr = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

        Byte thisVersion;
        Int32 thisSize2;

        bool succeeded = fsrr.PreRead(out thisVersion, out thisSize2);

        if (succeeded)
        {
          // OnFastReadComplete runs only after the whole base record has been read successfully.
          // PostRead still runs after any successful PreRead, so the envelope is closed even when
          // the content failed.
          succeeded = FastReadContent(reader, log, thisVersion, o);
          if (succeeded)
          {
            this.OnFastReadComplete();
          }
          fsrr.PostRead();
        }

        return succeeded;
      }
    }

    #endregion

    #region private methods

    /// <summary>
    /// WriteObject calls this back. The base class then writes its own record under the entity id
    /// already allocated for this envelope.
    /// </summary>
    private void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      base.Write(writer, context, entityId);
    }

    private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
    {
      return base.Read(reader, log, o);
    }

    #endregion

    #region Private Fields

    private short ObjectTypeId
    {
      get { return _objectTypeId; }
    }
    private Byte Version
    {
      get { return 1; }
    }
    #endregion
  }
}
