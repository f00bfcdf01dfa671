/*
 * Defines the contracts for humidity verification data and for one analysis row, and implements
 * the row. A row holds a humidity standard, MeasuredDeliqPt, the measured error, the procedure
 * Guid of its results file and a lower and upper humidity range. Every setter raises a property
 * change notification through NotificationObject. Write stores MeasuredDeliqPt, the standard, the
 * error and the procedure Guid, and Read takes them back in that order: a single, the standard's
 * binary form, a single and 16 Guid bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.MercuryCommonCalibrationService;
using System.ComponentModel;

namespace CalroVex.InstrumentTriosSa.CalibrationSummarySa
{
  /// <summary>
  /// Contract for one analysis row that can be written with the fast-serialization writer and read
  /// from the legacy format.
  /// </summary>
  public interface IHumidityVerifyAnalysis : INotifyPropertyChanged, IWritable, ILegacyFormatReadable
  {
    float ErrorMeasured { get; set; }

    float MeasuredDeliqPt { get; set; }

    CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard Standard { get; set; }

    Guid ResultFileProcedureGuid { get; set; }

    float LowerHumidityRange { get; set; }

    float UpperHumidityRange { get; set; }
  }

  /// <summary>
  /// Exposes the per-standard row table of a humidity verification summary; HumidityVerifyData
  /// implements it.
  /// </summary>
  public interface IHumidityVerifyData : ISaCalData, ICalibrationSummaryBase, INotifyPropertyChanged, IWritable, ICloneable, IDeepCopyableFrom, IDisposable, ILegacyFormatReadable
  {
    Dictionary<DefaultStandardsEnum, HumidityVerifyAnalysis> HumidityVerInputAnalysis { get; set; }
  }

  public class HumidityVerifyAnalysis : NotificationObject, IHumidityVerifyAnalysis, INotifyPropertyChanged, IWritable, ILegacyFormatReadable, IDisposable
  {
    /// <summary>
    /// A row starts with an empty standard rather than null, so Standard can be dereferenced before
    /// one is assigned.
    /// </summary>
    private MercuryHumidityStandard _standard = new MercuryHumidityStandard();
    private float _errorMeasured;
    private float _measuredDeliqPt;
    private Guid _resultFileProcedureGuid;
    /// <summary>
    /// The range bounds start at 0.1 and 98.0 and keep those values until a caller sets them.
    /// </summary>
    private float _lowerHumidityRange = 0.1F;
    private float _upperHumidityRange = 98.0F;

    public float ErrorMeasured
    {
      get => this._errorMeasured;
      set
      {
        this._errorMeasured = value;
        this.RaisePropertyChanged(nameof (ErrorMeasured));
      }
    }

    public float MeasuredDeliqPt
    {
      get => this._measuredDeliqPt;
      set
      {
        this._measuredDeliqPt = value;
        this.RaisePropertyChanged(nameof (MeasuredDeliqPt));
      }
    }

    public CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard Standard
    {
      get => this._standard;
      set
      {
        this._standard = value;
        this.RaisePropertyChanged(nameof (Standard));
      }
    }

    public Guid ResultFileProcedureGuid
    {
      get => this._resultFileProcedureGuid;
      set
      {
        this._resultFileProcedureGuid = value;
        this.RaisePropertyChanged(nameof (ResultFileProcedureGuid));
      }
    }

    /// <summary>Calibration range lowerbound</summary>
    public float LowerHumidityRange
    {
      get => this._lowerHumidityRange;
      set
      {
        this._lowerHumidityRange = value;
        this.RaisePropertyChanged(nameof (LowerHumidityRange));
      }
    }

    /// <summary>Calibration range upperbound</summary>
    public float UpperHumidityRange
    {
      get => this._upperHumidityRange;
      set
      {
        this._upperHumidityRange = value;
        this.RaisePropertyChanged(nameof (UpperHumidityRange));
      }
    }

    /// <summary>
    /// Type id and version are handed to both WriteObject and FastSerializationReadHelper2, so
    /// writing and reading use the same object identity.
    /// </summary>
    private short ObjectTypeId => (short) 13593;

    private byte Version => 1;

    public EntityId? Write(
      IWriter writer,
      object context,
      EntityId? entityIdToUse = null,
      Immutable2.Keyword elementKeyword = null)
    {
      return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, this.ObjectTypeId, this.Version, new WriteContentHandler(this.FastWriteContent));
    }

    public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
      FastSerializationReadHelper2 serializationReadHelper2 = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
      byte versionUsed;
      int version;
      // Content is read only when PreRead succeeds, and PostRead runs after the content.
      if (!serializationReadHelper2.PreRead(out versionUsed, out version))
        return false;
      this.FastReadContent(reader, log, versionUsed, o);
      serializationReadHelper2.PostRead();
      return true;
    }

    private void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      writer.WriteField(entityId, Fields.DeliqPt, this.MeasuredDeliqPt, TargetFormatFlags.Mils3_4Flag);
      // The standard is written as its own entity with context 1 through its MercuryStandard
      // Write, and this row stores only the entity id returned for it.
      EntityId? nullable = ((MercuryStandard) this.Standard).Write(writer, (object) 1, new EntityId?(), (Immutable2.Keyword) null);
      writer.WriteField<Immutable2.Field<long>>(entityId, Fields.HumidityStandard, nullable);
      writer.WriteField(entityId, Fields.MeasuredError, this.ErrorMeasured, TargetFormatFlags.Mils3_4Flag);
      writer.WriteField(entityId, Fields.ProcedureId, this.ResultFileProcedureGuid, TargetFormatFlags.Mils3_4Flag);
    }

    private void FastReadContent(
      BinaryReader reader,
      IFastSerializationLog log,
      byte thisVersion,
      object o)
    {
      this.MeasuredDeliqPt = 0.0f;
      this.MeasuredDeliqPt = reader.ReadSingle();
      // A new standard is created and filled from the stream with ReadFromBinary at version 1,
      // replacing whatever standard the row held.
      this.Standard = new CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard();
      CalroVex.Thermal.Mercury.InstrumentSupport.MercuryStandard mercuryStandard = (CalroVex.Thermal.Mercury.InstrumentSupport.MercuryStandard) this.Standard;
      mercuryStandard.ReadFromBinary(reader, (byte) 1);
      this.ErrorMeasured = reader.ReadSingle();
      // The Guid is built from exactly 16 bytes; if the stream ends early, ReadBytes returns fewer
      // bytes and the Guid constructor throws.
      this.ResultFileProcedureGuid = new Guid(reader.ReadBytes(16));
    }

    public void Dispose()
    {
    }
  }
}
