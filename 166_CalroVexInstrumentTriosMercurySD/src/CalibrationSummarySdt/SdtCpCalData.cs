/*
 * Builds the SDT reversing heat capacity calibration from an analysis file and serializes it. The
 * main constructor turns each matrix point into a temperature and factor row of the instrument
 * response. It also records the temperature and K-cell calibrations it was made from and stamps
 * the response with the procedure GUID. Clone and CopyFrom share the Key lock. Serialization
 * writes the base data and then the standard, and reading takes them back in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercurySdt;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt
{
    /// <summary>
    /// The SDT reversing heat capacity calibration, written from its caller
    /// (TriosMercurySdtInstrument) after the DSC heat capacity calibration: the instrument table of
    /// heat capacity calibration factors by temperature, built from the analysis file, with the
    /// selected heat capacity standard.
    /// </summary>
    public class SdtCpCalData : SdtCalData, ISdtCpCalData
    {
        /// <summary>
        /// FastReadContent sets this field directly, so reading raises no change notification.
        /// </summary>
        private MercuryHeatCpStandard _selectedStandard;

        public SdtCpCalData(ISDTInstrument instrumentService, ITestService testService, IResultsFile analysisFile,
            CalibrationTypes type) : base(instrumentService, testService, analysisFile, type)
        {
            var scalars = analysisFile.ScalarPool.MainBucket;

            // The standard comes from the first source file; the cast yields null if that standard
            // is not a MercuryHeatCpStandard.
            SelectedStandard = SourceFiles[0].Standard as MercuryHeatCpStandard;

            // Build the table from the analysis file matrix: one row per point.
            var response = new SDTCmdGetRevHeatCapacityCalibrationResponse();
            var rows = new List<HeatCapacityValues>();
            var rm = analysisFile[0].Matrix;
            for (int i = 0; i < rm.PointCount; ++i)
            {
                // Each point is read by index, so point i gives row i and the table keeps the
                // matrix order.
                var temperature = rm.GetDouble(VariableConstants.Temperature, i);
                var calFactor = rm.GetDouble(ThermalVariableConstants.HeatCapacityCalFactor, i);
                // Both values are narrowed from double to float, so 100.123456789 becomes about
                // 100.12346f.
                rows.Add(new HeatCapacityValues((float)temperature, (float)calFactor));
            }
            response.RevHeatCapacityTable = rows;
            // The row count is set from the same list, so it always matches the table length.
            response.RevHeatCapacityTableRows = rows.Count;
            InstrumentResponse = response;

            // The calibrations this one was made with; a later change to them invalidates it.
            Dependencies = new Dictionary<CalibrationTypes, Guid>();
            if (scalars.Contains(ThermalScalarIds.TempCalId))
            {
                // The scalar holds the GUID as text; new Guid throws if that text is not a valid
                // GUID.
                Dependencies.Add(CalibrationTypes.Temperature, new Guid(scalars[ThermalScalarIds.TempCalId].GetString()));
            }
            if (scalars.Contains(ThermalScalarIds.KCellCalId))
            {
                Dependencies.Add(CalibrationTypes.KCell, new Guid(scalars[ThermalScalarIds.KCellCalId].GetString()));
            }

            // With no "procedureGUID" entry, or one that does not parse, procGuid stays empty and
            // the next step falls back to a new GUID.
            Guid procGuid = Guid.Empty;
            if (analysisFile.Metadata.ContainsKey("procedureGUID"))
            {
                Guid.TryParse(analysisFile.Metadata["procedureGUID"], out procGuid);
            }
            response.GUID = procGuid != Guid.Empty ? procGuid : Guid.NewGuid();
        }

        /// <summary>
        /// Leaves the standard and response unset for the caller or base class to fill.
        /// </summary>
        public SdtCpCalData(ISDTInstrument instrumentService, ITestService testService) :
            base(instrumentService, testService)
        {
        }

        public SdtCpCalData(ISDTInstrument theMercuryInstrument, IMercuryCalibrationBinaryReadableWritable instrumentResponse) :
            base(theMercuryInstrument, instrumentResponse)
        {
            // A calibration read from the instrument names no standard.
            SelectedStandard = new MercuryHeatCpStandard(DefaultStandardsEnum.Unknown, Resources.Unknown, 0f, 0f, new Dictionary<float, float>());
        }

        /// <summary>
        /// Used by Clone, which fills the new object through CopyFrom.
        /// </summary>
        public SdtCpCalData()
        {
        }

        /// <summary>
        /// The setter raises a change notification on every assignment.
        /// </summary>
        public MercuryHeatCpStandard SelectedStandard
        {
            get { return _selectedStandard; }
            set
            {
                _selectedStandard = value;
                RaisePropertyChanged(nameof(SelectedStandard));
            }
        }

        public override object Clone()
        {
            // Takes the same Key lock as CopyFrom, so the copy is not made while another copy into
            // this object runs.
            lock (Key)
            {
                var copy = new SdtCpCalData();
                copy.CopyFrom(this);
                return copy;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                base.CopyFrom(o);
                CheckParameter.ForNull(o, null);
                var t = o as SdtCpCalData;
                CheckParameter.ForAsFailure(t, null);
                // The standard is cloned rather than shared, so editing the copy's standard leaves
                // the source unchanged; a null standard stays null.
                SelectedStandard = t.SelectedStandard == null ? null : (MercuryHeatCpStandard)t.SelectedStandard.Clone();
            }
        }

        #region COMPONENT format serialization
        /// <summary>
        /// The type id and version go into every written object, and FastSerializationReadHelper2
        /// checks them on read.
        /// </summary>
        private short ObjectTypeId { get { return 0x3513; } }
        private byte Version { get { return 1; } }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int dataSize;
            // PreRead reports whether this object's record comes next; when it is false, no
            // content is read and the object is left as it was.
            var readOk = helper.PreRead(out thisVersion, out dataSize);
            if (readOk)
            {
                FastReadContent(reader, log, thisVersion, o);
                // PostRead runs only after the content has been consumed.
                helper.PostRead();
            }
            return readOk;
        }
        #endregion

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
            // An unnamed standard is written as the Unknown standard, so the reader always finds one.
            var standard = SelectedStandard ?? new MercuryHeatCpStandard(DefaultStandardsEnum.Unknown, Resources.Unknown, 0f, 0f, new Dictionary<float, float>());
            // The standard is written as its own entity, and its id is linked to this entity
            // through the MercuryHeatCpStandard field.
            var standardId = standard.Write(writer, 0);
            writer.WriteField(entityId, Fields.MercuryHeatCpStandard, standardId);
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // Same order as FastWriteContent: base data first, then the standard.
            base.Read(reader, log, o);
            var newStd = new MercuryHeatCpStandard();
            // A new standard is always built here, so the one that was read replaces any standard
            // set earlier.
            newStd.ReadFromBinary(reader, 0);
            _selectedStandard = newStd;
        }
    }
}
