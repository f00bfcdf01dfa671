/*
 * Holds the humidity verification results of one calibration summary as a table of analysis rows
 * keyed by DefaultStandardsEnum, on top of the shared SaCalData state. The results-file
 * constructor takes the table from the file's MetadataEx entry "HumidityVerRows". Clone and
 * CopyFrom build a deep copy while holding the object's Key lock. Write and Read persist the base
 * content first and then the row table, with FastWriteContent and FastReadContent supplying this
 * class's part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercurySa;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentTriosSa.CalibrationSummarySa
{
  public class HumidityVerifyData : SaCalData, IHumidityVerifyData, ISaCalData, ICalibrationSummaryBase, System.ComponentModel.INotifyPropertyChanged, IWritable, System.ICloneable, IDeepCopyableFrom, System.IDisposable, ILegacyFormatReadable
  {
    /// <summary>
    /// Stays null after the parameterless and two-argument constructors until it is set, copied or
    /// read.
    /// </summary>
    private Dictionary<DefaultStandardsEnum, HumidityVerifyAnalysis> _humidityVerInputAnalysis;

    public HumidityVerifyData(
      ISAInstrument instrumentService,
      ITestService testService,
      IResultsFile analysisFile) :
      base((IMercuryInstrument) instrumentService, testService, analysisFile, CalibrationTypes.HumidityVerification)
    {
      // MetadataEx must be a string-keyed dictionary; a missing "HumidityVerRows" key throws from
      // the indexer, while a value of another type leaves the table null because of the as cast.
      this.HumidityVerInputAnalysis = ((Dictionary<string, object>) analysisFile.MetadataEx)["HumidityVerRows"] as Dictionary<DefaultStandardsEnum, HumidityVerifyAnalysis>;
      Guid result;
      // procedureGUID is optional; when present it is parsed with TryParse, so a malformed value
      // does not throw.
      if (!analysisFile.Metadata.ContainsKey("procedureGUID"))
        return;
      Guid.TryParse(analysisFile.Metadata["procedureGUID"], out result);
    }

    public HumidityVerifyData(ISAInstrument instrumentService, ITestService testService) : base((IMercuryInstrument) instrumentService, testService)
    {
    }

    public HumidityVerifyData()
    {
    }

    public Dictionary<DefaultStandardsEnum, HumidityVerifyAnalysis> HumidityVerInputAnalysis
    {
      get => this._humidityVerInputAnalysis;
      set
      {
        this._humidityVerInputAnalysis = value;
        this.RaisePropertyChanged(nameof (HumidityVerInputAnalysis));
      }
    }

    public override object Clone()
    {
      // Key is the lock object; CopyFrom takes the same lock again on the same thread, which C#
      // lock allows because it is reentrant.
      lock (this.Key)
      {
        HumidityVerifyData humidityVerifyData = new HumidityVerifyData();
        humidityVerifyData.CopyFrom((object) this);
        return humidityVerifyData;
      }
    }

    public override void CopyFrom(object o)
    {
      lock (this.Key)
      {
        // The base part is copied first, then o must be a non-null HumidityVerifyData; a source
        // whose table is null throws when its keys are enumerated.
        base.CopyFrom(o);
        CheckParameter.ForNull(o, (string) null);
        CheckParameter.ForAsFailure(o as HumidityVerifyData, (string) null);
        HumidityVerifyData humidityVerifyData = o as HumidityVerifyData;
        Dictionary<DefaultStandardsEnum, HumidityVerifyAnalysis> verifyAnalysisDictionary = new Dictionary<DefaultStandardsEnum, HumidityVerifyAnalysis>();
        // Each row is rebuilt. Its standard is cloned rather than shared, and its float and Guid
        // values are copied as value types.
        foreach (DefaultStandardsEnum key in humidityVerifyData.HumidityVerInputAnalysis.Keys)
          verifyAnalysisDictionary.Add(key, new HumidityVerifyAnalysis()
          {
            Standard = (MercuryHumidityStandard) humidityVerifyData.HumidityVerInputAnalysis[key].Standard.Clone(),
            MeasuredDeliqPt = humidityVerifyData.HumidityVerInputAnalysis[key].MeasuredDeliqPt,
            ErrorMeasured = humidityVerifyData.HumidityVerInputAnalysis[key].ErrorMeasured,
            ResultFileProcedureGuid = humidityVerifyData.HumidityVerInputAnalysis[key].ResultFileProcedureGuid
          });
        // The new table replaces the old one through the setter, so a single change notification
        // covers the whole copy.
        this.HumidityVerInputAnalysis = verifyAnalysisDictionary;
      }
    }

    private short ObjectTypeId => (short) 13609;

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
      // When PreRead reports false, nothing is read and false is returned; otherwise the content
      // is read and PostRead runs after it.
      if (!serializationReadHelper2.PreRead(out versionUsed, out version))
        return false;
      this.FastReadContent(reader, log, versionUsed, o);
      serializationReadHelper2.PostRead();
      return true;
    }

    private void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      // Base content is written first under the same entity id, matching FastReadContent, which
      // reads the base content before the row count.
      base.Write(writer, context, new EntityId?(entityId));
      Dictionary<DefaultStandardsEnum, HumidityVerifyAnalysis> verInputAnalysis = this.HumidityVerInputAnalysis;
      // The row count is emitted only in the legacy format; FastReadContent reads it as a 32-bit
      // integer to know how many rows follow.
      writer.WriteLegacyFormatOnly(verInputAnalysis.Count);
      foreach (KeyValuePair<DefaultStandardsEnum, HumidityVerifyAnalysis> keyValuePair in verInputAnalysis)
      {
        // Each row gets its own entity holding the standard key and a link to the written analysis
        // entity, and the summary entity then links to each row entity.
        EntityId nextEntityId = writer.GetNextEntityId();
        writer.WriteEnumField(nextEntityId, Fields.MercuryDefaultStandard, typeof (DefaultStandardsEnum), typeof (StandardMaterialType), (int) keyValuePair.Key, TargetFormatFlags.Mils3_4Flag);
        EntityId? entityIdToUse = keyValuePair.Value.Write(writer, (object) null);
        writer.WriteField<Immutable2.Field<long>>(nextEntityId, Fields.HumidityVerifyAnalysis, entityIdToUse);
        writer.WriteField<Immutable2.Field<long>>(entityId, Fields.HumidityVerifyAnalysisByDefaultStandard, new EntityId?(nextEntityId));
      }
    }

    private void FastReadContent(
      BinaryReader reader,
      IFastSerializationLog log,
      byte thisVersion,
      object o)
    {
      base.Read(reader, log, o);
      int rowCount = reader.ReadInt32();
      this._humidityVerInputAnalysis = new Dictionary<DefaultStandardsEnum, HumidityVerifyAnalysis>();
      for (int index = 0; index < rowCount; ++index)
      {
        DefaultStandardsEnum key = (DefaultStandardsEnum) reader.ReadInt32();
        // A default analysis is added before the row is read, so the key stays present even when
        // the row's Read returns false; Add throws if the stream repeats a key.
        this._humidityVerInputAnalysis.Add(key, new HumidityVerifyAnalysis());
        HumidityVerifyAnalysis analysis = new HumidityVerifyAnalysis();
        if (analysis.Read(reader, (IFastSerializationLog) null, (object) null))
          this._humidityVerInputAnalysis[key] = analysis;
      }
    }
  }
}
