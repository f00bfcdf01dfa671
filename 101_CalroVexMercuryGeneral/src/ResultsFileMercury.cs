using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.MercuryCommonContainer;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using Immutable2;
using ISignalsService = CalroVex.MercuryCommonSignalsService.ISignalsService;

namespace CalroVex.Mercury.General
{
    /// <summary>
    /// Base of the raw results files of the Mercury instruments. Besides the zones of a
    /// ResultsFile it keeps the instrument records of the run (all but DATA), the procedure
    /// preamble and epilogue, the instrument-layer procedure, and the protocol versions the
    /// records were written with. Derived files supply the instrument's services, procedure
    /// and segment types, and their parameter reports.
    /// </summary>
    public abstract class ResultsFileMercury : ResultsFile, IResultsFileMercury
    {
        /// <summary>
        /// Substatus of the STAT record that carries the procedure status.
        /// </summary>
        private const uint ProcedureStatusSubstatus = 0x00020003;

        private List<IMercuryRecord> _records = new List<IMercuryRecord>();

        /// <summary>
        /// Set by derived files during Dispose(true), so their TestService getter stops
        /// creating a new service while the file is being disposed.
        /// </summary>
        protected bool _isDisposing;

        #region Constructors
        protected ResultsFileMercury()
            : base()
        {
            CreateDefaultSample();
        }
        #endregion

        public override CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample GetDefaultSample() =>
            new SampleThermal();

        protected override CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample LoadSample(short objectTypeId, BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The object type id must be 12368; any other record type is rejected before reading,
            // so the stream is never consumed as a thermal sample.
            CheckParameter.ForEquality(objectTypeId, 12368, null);

            var result = new SampleThermal();
            result.Read(reader, log, o);
            return result;
        }

        #region Properties

        /// <summary>
        /// The signals service of the instrument that made the file.
        /// </summary>
        public virtual ISignalsService SignalsService
        {
            get { return null; }
        }

        /// <summary>
        /// The test service of the instrument that made the file.
        /// </summary>
        public virtual ITestService TestService
        {
            get { return null; }
        }

        /// <summary>
        /// Gets or sets the instrument protocol version the records were written with.
        /// </summary>
        public int InstrumentProtocolVersion { get; set; }

        /// <summary>
        /// Gets or sets the common IDD version the records were written with.
        /// </summary>
        public int InstrumentCommonIDDVersion { get; set; }

        /// <summary>
        /// The procedure preamble of the run; it holds the test the run was made from.
        /// </summary>
        public MercuryProcedurePreamble ProcedurePreamble { get; set; }

        /// <summary>
        /// The procedure epilogue of the run.
        /// </summary>
        public MercuryProcedureEpilogue ProcedureEpilogue { get; set; }

        /// <summary>
        /// The procedure as sent to the instrument, including later changes made during the run.
        /// </summary>
        public IMercuryProcedure InstrumentLayerProcedure { get; set; }

        /// <summary>
        /// The procedure as it was when the run started.
        /// </summary>
        public IMercuryProcedure OriginalInstrumentLayerProcedure { get; set; }

        /// <summary>
        /// The test the run was made from (held by the preamble); null when there is no preamble.
        /// </summary>
        public ITest TestObject
        {
            get { return ProcedurePreamble?.Test; }
        }

        /// <summary>
        /// The test as it was before the run changed it (held by the preamble).
        /// </summary>
        public ITest OriginalTestObject
        {
            get { return ProcedurePreamble?.OriginalTest; }
        }

        /// <summary>
        /// The instrument records of the run in the order they came in.
        /// </summary>
        public List<IMercuryRecord> Records
        {
            get { lock (Key) { return _records; } }
        }

        /// <summary>
        /// The GET records of the run.
        /// </summary>
        protected List<MercuryGetRecord> GetBucket
        {
            get { lock (Key) { return _records.OfType<MercuryGetRecord>().ToList(); } }
        }

        /// <summary>
        /// The last procedure status the instrument sent during the run, or null when the file
        /// holds none (or it can't be decoded).
        /// </summary>
        public MercuryProcedureStatus LastStatusInFile
        {
            get
            {
                MercuryStatRecord last;
                lock (Key)
                {
                    last = _records.OfType<MercuryStatRecord>().LastOrDefault(r => r.Data != null && r.Data.Count >= 4 && r.Substatus == ProcedureStatusSubstatus);
                }

                if (last == null)
                {
                    return null;
                }

                var status = new MercuryProcedureStatus();
                if (!InstrumentItemBase.FromBinary(status, last.Data.GetRange(4, last.Data.Count - 4), InstrumentProtocolVersion, out Exception error))
                {
                    return null;
                }
                return status;
            }
        }

        /// <summary>
        /// Object type ID for serialization
        /// </summary>
        protected abstract short ObjectTypeId { get; }

        /// <summary>
        /// Version for serialization
        /// </summary>
        public byte Version
        {
            get { return 1; }
        }

        #endregion

        #region Records

        /// <summary>
        /// Adds an instrument record to the file.
        /// </summary>
        public virtual void AddRecord(IMercuryRecord record)
        {
            CheckParameter.ForNull(record);
            lock (Key)
            {
                _records.Add(record);
            }
        }

        #endregion

        #region Segments

        /// <summary>
        /// Rebuilds the instrument segment that produced the zone from the zone's SGMT record;
        /// null when the file holds no record for it.
        /// </summary>
        public IMercurySegment GetProcedureSegment(IResultsZone zone)
        {
            CheckParameter.ForNull(zone);
            uint uniqueTag = zone.ScalarPool[ThermalScalarIds.SegmentUniqueTag].GetUInt();

            MercurySgmtRecord record;
            lock (Key)
            {
                record = _records.OfType<MercurySgmtRecord>().LastOrDefault(r => r.UniqueTag == uniqueTag);
            }

            return record?.CreateSegment(GetDerivedSegmentFactory());
        }

        /// <summary>
        /// Returns the procedure step of the zone the segment was run as; Guid.Empty when no
        /// zone of the file came from the segment.
        /// </summary>
        public Guid GetSourceStepIdFromSegment(IMercurySegment segment)
        {
            if (segment?.UniqueTag == null)
            {
                return Guid.Empty;
            }

            foreach (IResultsZone zone in this)
            {
                if (zone.ScalarPool[ThermalScalarIds.SegmentUniqueTag].GetUInt() == segment.UniqueTag.Value)
                {
                    return GetSourceStepIdFromZone(zone);
                }
            }
            return Guid.Empty;
        }

        #endregion

        #region Instrument specific

        /// <summary>
        /// Creates an empty set-procedure command of the instrument, to read a stored procedure into.
        /// </summary>
        public virtual MercuryProcedure GetDerivedSetProcedureCommand()
        {
            return null;
        }

        /// <summary>
        /// The segment factory of the instrument.
        /// </summary>
        public abstract MercuryInstrumentItemSegmentFactory GetDerivedSegmentFactory();

        /// <summary>
        /// Creates an empty test of the instrument, for the preamble to read the stored test into.
        /// </summary>
        protected virtual ITest CreateEmptyTestForDeserializing()
        {
            return null;
        }

        /// <summary>
        /// Creates the empty procedure preamble the stored preamble is read into.
        /// </summary>
        protected virtual MercuryProcedurePreamble CreateProcedurePreamble()
        {
            return new MercuryProcedurePreamble();
        }

        /// <summary>
        /// Creates the print helper of the instrument; null when it has none.
        /// </summary>
        protected virtual MercuryPrintHelper GetPrintHelper()
        {
            return null;
        }

        /// <summary>
        /// Sets the summary scalars only this instrument has.
        /// </summary>
        protected virtual void SetUniqueSummaryScalars(ScalarBucket summaryScalars)
        {
        }

        public override ScalarBucket GetSummaryScalars(SummaryScalarsContext context, object o)
        {
            var summaryScalars = base.GetSummaryScalars(context, o);
            SetUniqueSummaryScalars(summaryScalars);
            return summaryScalars;
        }

        #endregion

        #region Parameters

        public virtual IEnumerable<ParameterInformation> GetProcedureParameters(List<MercuryGetRecord> getBucket, List<ResultsParameterSection> excludedSections, ParameterInformationExportMode exportModes)
        {
            return Enumerable.Empty<ParameterInformation>();
        }

        public virtual IEnumerable<ParameterInformation> GetConfigurationParameters(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            return Enumerable.Empty<ParameterInformation>();
        }

        public virtual IEnumerable<ParameterInformation> GetVersionParameters(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            return Enumerable.Empty<ParameterInformation>();
        }

        public virtual IEnumerable<ParameterInformation> GetCalibrationLog(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            return Enumerable.Empty<ParameterInformation>();
        }

        public virtual IEnumerable<ParameterInformation> GetLocalizedSignalsList(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            return Enumerable.Empty<ParameterInformation>();
        }

        /// <summary>
        /// Adds further instrument specific items to the parameter list.
        /// </summary>
        public virtual void PopulateListEx(List<MercuryGetRecord> getBucket, IParameterInformationList parameterList)
        {
        }

        public override bool HasParametersToShow
        {
            get { return true; }
        }

        /// <summary>
        /// The file parameters, then the procedure (of the print helper and of the GET records),
        /// configuration, version, calibration and signal items of the run.
        /// </summary>
        public override IParameterInformationList GetListOfParameters(IAppDoc doc, ParameterInformationExportMode exportModes, HashSet<ResultsParameterSection> excludedSections = null)
        {
            var list = base.GetListOfParameters(doc, exportModes, excludedSections);
            var getBucket = GetBucket;

            using (var printHelper = GetPrintHelper())
            {
                if (printHelper != null && TestObject != null)
                {
                    list.AddRange(printHelper.GetProcedureParameters(this, exportModes));
                }
            }

            list.AddRange(GetProcedureParameters(getBucket, excludedSections?.ToList(), exportModes) ?? Enumerable.Empty<ParameterInformation>());
            list.AddRange(GetConfigurationParameters(getBucket, exportModes) ?? Enumerable.Empty<ParameterInformation>());
            list.AddRange(GetVersionParameters(getBucket, exportModes) ?? Enumerable.Empty<ParameterInformation>());
            list.AddRange(GetCalibrationLog(getBucket, exportModes) ?? Enumerable.Empty<ParameterInformation>());
            list.AddRange(GetLocalizedSignalsList(getBucket, exportModes) ?? Enumerable.Empty<ParameterInformation>());
            PopulateListEx(getBucket, list);
            return list;
        }

        #endregion

        #region Serialization

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        /// <summary>
        /// Writes the ResultsFile part, then the versions, preamble, epilogue, the two
        /// procedures and the records; FastReadContent reads them back in the same order.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);

            writer.WriteLegacyFormatOnly(InstrumentProtocolVersion);
            writer.WriteLegacyFormatOnly(InstrumentCommonIDDVersion);

            WriteBlock(writer, ProcedurePreamble == null ? null : (Action<BinaryWriter>)(bw => ProcedurePreamble.WriteToBinary(bw, Version)));
            WriteBlock(writer, ProcedureEpilogue == null ? null : (Action<BinaryWriter>)(bw =>
            {
                using (var lftWriter = new CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter(bw, true))
                {
                    ProcedureEpilogue.Write(lftWriter, null);
                }
            }));
            WriteBlock(writer, InstrumentLayerProcedure == null ? null : (Action<BinaryWriter>)(bw => InstrumentLayerProcedure.WriteToBinary(bw, InstrumentProtocolVersion)));
            WriteBlock(writer, OriginalInstrumentLayerProcedure == null ? null : (Action<BinaryWriter>)(bw => OriginalInstrumentLayerProcedure.WriteToBinary(bw, InstrumentProtocolVersion)));

            var records = _records.ToList();
            writer.WriteLegacyFormatOnly(records.Count);
            foreach (var record in records.OfType<MercuryRecord>())
            {
                writer.WriteLegacyFormatOnly(record.Tag ?? string.Empty);
                WriteBytes(writer, record.Data);
                WriteBytes(writer, record.Header);
            }
        }

        private static void WriteBlock(IWriter writer, Action<BinaryWriter> write)
        {
            if (write == null)
            {
                writer.WriteLegacyFormatOnly(-1);
                return;
            }

            using (var stream = new MemoryStream())
            using (var bw = new BinaryWriter(stream))
            {
                write(bw);
                bw.Flush();
                WriteBytes(writer, stream.ToArray().ToList());
            }
        }

        private static void WriteBytes(IWriter writer, List<byte> bytes)
        {
            if (bytes == null)
            {
                writer.WriteLegacyFormatOnly(-1);
                return;
            }
            writer.WriteLegacyFormatOnly(bytes.Count);
            writer.WriteLegacyFormatOnly(bytes.ToArray());
        }

        private static List<byte> ReadBytes(BinaryReader reader)
        {
            int count = reader.ReadInt32();
            return count < 0 ? null : reader.ReadBytes(count).ToList();
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            bool preReadStatus = helper.PreRead(out byte thisVersion, out int parentVersion);

            if (preReadStatus)
            {
                FastReadContent(reader, log, o);
                OnFastReadComplete();
                helper.PostRead();
            }

            return preReadStatus;
        }

        /// <summary>
        /// Reads what FastWriteContent wrote.
        /// </summary>
        public virtual void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            base.Read(reader, log, o);

            InstrumentProtocolVersion = reader.ReadInt32();
            InstrumentCommonIDDVersion = reader.ReadInt32();

            ProcedurePreamble = ReadBlock(reader, br =>
            {
                var preamble = CreateProcedurePreamble();
                preamble.ReadFromBinary(br, Version, CreateEmptyTestForDeserializing);
                return preamble;
            });
            ProcedureEpilogue = ReadBlock(reader, br =>
            {
                var epilogue = new MercuryProcedureEpilogue();
                epilogue.ReadFromBinary(br, InstrumentProtocolVersion);
                return epilogue;
            });
            InstrumentLayerProcedure = ReadBlock<IMercuryProcedure>(reader, br =>
            {
                var procedure = GetDerivedSetProcedureCommand();
                procedure?.ReadFromBinary(br, InstrumentProtocolVersion);
                return procedure;
            });
            OriginalInstrumentLayerProcedure = ReadBlock<IMercuryProcedure>(reader, br =>
            {
                var procedure = GetDerivedSetProcedureCommand();
                procedure?.ReadFromBinary(br, InstrumentProtocolVersion);
                return procedure;
            });

            var constraints = new InstrumentItemPersistenceContraints(InstrumentCommonIDDVersion, InstrumentProtocolVersion);
            int count = reader.ReadInt32();
            var records = new List<IMercuryRecord>(count);
            for (int i = 0; i < count; i++)
            {
                string tag = reader.ReadString();
                MercuryRecord record = CreateRecord(tag);
                record.Tag = tag;
                record.Data = ReadBytes(reader);
                record.Header = ReadBytes(reader);
                record.Length = record.Data?.Count ?? 0;
                record.InstrumentItemPersistenceContraints = new InstrumentItemPersistenceContraints(constraints);
                records.Add(record);
            }

            lock (Key)
            {
                _records = records;
            }
        }

        private static T ReadBlock<T>(BinaryReader reader, Func<BinaryReader, T> read) where T : class
        {
            var bytes = ReadBytes(reader);
            if (bytes == null)
            {
                return null;
            }

            using (var br = new BinaryReader(new MemoryStream(bytes.ToArray())))
            {
                return read(br);
            }
        }

        private MercuryRecord CreateRecord(string tag)
        {
            switch (tag)
            {
                case "VER ":
                    return new MercuryVersionRecord();
                case "GET ":
                    return new MercuryGetRecord();
                case "DATA":
                    return new MercuryDataRecord();
                case "SGMT":
                    return new MercurySgmtRecord(GetDerivedSegmentFactory());
                case "STAT":
                    return new MercuryStatRecord();
                case "EVNT":
                    return new MercuryEventRecord();
                default:
                    return new MercuryRecord();
            }
        }

        #endregion

        #region Copying

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                base.CopyFrom(o);
                CopyMercuryMembers(o);
            }
        }

        public override void CopyFromSelectedZones(object o, List<int> zoneIndices)
        {
            lock (Key)
            {
                base.CopyFromSelectedZones(o, zoneIndices);
                CopyMercuryMembers(o);
            }
        }

        private void CopyMercuryMembers(object o)
        {
            CheckParameter.ForNull(o);
            var original = o as ResultsFileMercury;
            CheckParameter.ForAsFailure(original);

            InstrumentProtocolVersion = original.InstrumentProtocolVersion;
            InstrumentCommonIDDVersion = original.InstrumentCommonIDDVersion;
            ProcedurePreamble = original.ProcedurePreamble?.Clone() as MercuryProcedurePreamble;
            ProcedureEpilogue = original.ProcedureEpilogue?.Clone() as MercuryProcedureEpilogue;
            InstrumentLayerProcedure = original.InstrumentLayerProcedure?.Clone() as IMercuryProcedure;
            OriginalInstrumentLayerProcedure = original.OriginalInstrumentLayerProcedure?.Clone() as IMercuryProcedure;
            _records = original.Records.Select(r => (IMercuryRecord)r.Clone()).ToList();
        }

        #endregion
    }
}
