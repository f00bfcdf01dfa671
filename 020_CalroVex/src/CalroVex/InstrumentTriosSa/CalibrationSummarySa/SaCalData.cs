/*
 * Provides the calibration summary base that HumidityVerifyData derives from. It adds a display
 * name for the calibration type, cloning under the Key lock and its own fast-serialization layer
 * on top of CalibrationSummaryBase. Write emits the base content, then a legacy-only integer, then
 * the calibration type taken from InstrumentResponse. Read consumes the base content and then two
 * 32-bit integers in that order. Subclasses call this class's Write and Read before their own
 * content, so the layers nest.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentTriosSa.CalibrationSummarySa
{
  public class SaCalData : CalibrationSummaryBase, ISaCalData, ICalibrationSummaryBase, System.ComponentModel.INotifyPropertyChanged, IWritable, System.ICloneable, IDeepCopyableFrom, System.IDisposable, ILegacyFormatReadable
  {
    public SaCalData(
      IMercuryInstrument instrumentService,
      ITestService testService,
      IResultsFile analysisFile,
      CalibrationTypes type)
      : base(instrumentService, testService, analysisFile)
    {
    }

    public SaCalData(IMercuryInstrument instrumentService, ITestService testService) : base(instrumentService, testService)
    {
    }

    public SaCalData()
    {
    }

    public override string LocalizedType
    {
      get
      {
        // Humidity verification gets a fixed display string, and every other calibration type
        // shows its enum name; InstrumentResponse must implement IMercuryCalibration or the cast
        // throws.
        return ((IMercuryCalibration) this.InstrumentResponse).CalibrationType == CalibrationTypes.HumidityVerification ? "Humidity Verification" : ((IMercuryCalibration) this.InstrumentResponse).CalibrationType.ToString();
      }
    }

    public override object Clone()
    {
      lock (this.Key)
      {
        // Clone creates a plain SaCalData, so HumidityVerifyData overrides it to produce a copy of
        // its own type.
        SaCalData saCalData = new SaCalData();
        saCalData.CopyFrom((object) this);
        return saCalData;
      }
    }

    public override void CopyFrom(object o)
    {
      lock (this.Key)
      {
        base.CopyFrom(o);
        CheckParameter.ForNull(o, (string) null);
        // This class adds no state of its own to copy; the checks only require o to be a non-null
        // SaCalData.
        CheckParameter.ForAsFailure(o as SaCalData, (string) null);
      }
    }

    private short ObjectTypeId => (short) 13607;

    private byte Version => 1;

    public override EntityId? Write(
      IWriter writer,
      object context,
      EntityId? entityIdToUse = null,
      Immutable2.Keyword elementKeyword = null)
    {
      return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, this.ObjectTypeId, this.Version, new WriteContentHandler(this.FastWriteContent));
    }

    public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
      FastSerializationReadHelper2 serializationReadHelper2 = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
      byte versionUsed;
      int version;
      if (!serializationReadHelper2.PreRead(out versionUsed, out version))
        return false;
      this.FastReadContent(reader, log, versionUsed, o);
      serializationReadHelper2.PostRead();
      return true;
    }

    private void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      base.Write(writer, context, new EntityId?(entityId));
      // A zero placeholder for the legacy format, consumed as legacyPlaceholder on read.
      writer.WriteLegacyFormatOnly(0);
      var option = ((IMercuryCalibration) InstrumentResponse).CalibrationType;
      // The calibration type is written as a constant field together with the keyword that
      // CalibrationTypesToKeyword.Mapping gives for it.
      writer.WriteConstantField(entityId, Fields.CalibrationType, (int)option, CalibrationTypesToKeyword.Mapping[option], TargetFormatFlags.Mils3_4Flag);
    }

    private void FastReadContent(
      BinaryReader reader,
      IFastSerializationLog log,
      byte thisVersion,
      object o)
    {
      base.Read(reader, log, o);
      // Both integers are read to move the reader past the placeholder and the calibration type,
      // so that a subclass's content starts at the right position; LocalizedType still takes the
      // type from InstrumentResponse.
      int legacyPlaceholder = reader.ReadInt32();
      int calibrationType = reader.ReadInt32();
    }
  }
}
