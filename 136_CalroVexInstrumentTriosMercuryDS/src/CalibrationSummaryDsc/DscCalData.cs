/*
 * Builds and persists a DSC calibration summary: a calibration response object held by the base
 * class, plus cooler type, lid type, heat-flow type and a multi-sample flag. A summary comes from
 * one of four constructors. One reads a results file's main scalar bucket and first zone's matrix.
 * One takes a live instrument's response and records the GUIDs of the calibrations it depends on.
 * One is for session restore from a serial number, and an empty one serves cloning and reading.
 * Write hands FastWriteContent to the EAV object writer. Read runs FastReadContent inside a
 * versioned read helper, picking the concrete response type from the stored calibration type and
 * the instrument's multi-sample flag. Clone and CopyFrom both run under a lock on Key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryCommonTestService;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommonUI;
using CalroVex.ThermalResources.Properties;
using MercuryHeatFlowType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType;
using MercurySourceTwoGasType = CalroVex.Thermal.Mercury.InstrumentSupport.MercurySourceTwoGasType;
using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;

namespace CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc
{
    /// <summary>
    /// DSC-specific calibration summary; every settable property raises change notifications so
    /// bound views refresh.
    /// </summary>
    public class DscCalData : CalibrationSummaryBase, IDscCalData
    {
        #region SetList
      

        /// <summary>
        /// Loads a summary from a results file. The settings scalars are read first, each with a
        /// fallback, and then the response object is built. Only tCalibration and T1Calibration
        /// build a response here; for any other type this switch assigns nothing, and the GUID step
        /// at the end runs only if InstrumentResponse is non-null.
        /// </summary>
        public DscCalData(IDSCInstrument instrumentService, ITestService testService, IResultsFile analysisFile, CalibrationTypes type) : base(instrumentService, testService, analysisFile)
        {
           
            // Every scalar lookup in this constructor goes through this main bucket. An enum
            // scalar that is absent or fails Enum.TryParse falls back to a fixed default instead
            // of throwing.
            ScalarBucket bucket = analysisFile.ScalarPool.MainBucket;

            //Setting default to None, because for old tri files i.e migrated file cooler type scalar is not present
            CoolerType = Enum.TryParse(ScalarFormHelper.FromScalarStr(bucket, ThermalScalarIds.CoolerTypeId), out MercuryCoolerTypeEnum coolerType) ? coolerType : MercuryCoolerTypeEnum.NoCooler;
           
            // The lid display model is set only when the file's instrument type is DSC; otherwise
            // it stays null and LidTypeDisplay receives null.
            _lidDisplayInstrumentModel = ((IResultsFileEx)analysisFile).InstrumentType == InstrumentType.DSC ? (MercuryInstrumentModels?)MercuryInstrumentModels.BC_127 : null;

            // Missing or unparseable lid type becomes Unknown.
            LidType = Enum.TryParse(ScalarFormHelper.FromScalarStr(bucket, ThermalScalarIds.LidType), out MercuryLidTypeEnum lidType) ? lidType : MercuryLidTypeEnum.Unknown;

            // Missing or unparseable heat-flow selection becomes Standard.
            SelectedHeatFlowType = Enum.TryParse(ScalarFormHelper.FromScalarStr(bucket, ThermalScalarIds.SelectHeatFlow), out MercuryHeatFlowType heatFlowType) ? heatFlowType : MercuryHeatFlowType.Standard;


            // An absent gas source selection counts as NoGas, which then falls through to the
            // GasType2Id check below.
            var input2Check = bucket.Contains(ThermalScalarIds.GasSourceSelection) ? (MercurySampleGasInputState)bucket[ThermalScalarIds.GasSourceSelection].GetInt() : MercurySampleGasInputState.NoGas;
          
            // Order matters: Gas1 wins even if GasType2Id is stored. For example, a bucket with
            // selection Gas1 and any GasType2Id gives PolrInert; a bucket with no selection and no
            // GasType2Id gives EmptyPan.
            if (input2Check == MercurySampleGasInputState.Gas1)
            {
                GasType = MercurySourceTwoGasType.PolrInert; // don't use None for AdvKCell settings, it will justclutter the UI
            }
            else if (bucket.Contains(ThermalScalarIds.GasType2Id))
            {
                GasType = (MercurySourceTwoGasType)bucket[ThermalScalarIds.GasType2Id].GetInt();
            }
            else
            {
                GasType = MercurySourceTwoGasType.EmptyPan;
            }
 

            // Stays Empty unless the file's metadata holds a GUID that parses.
            Guid procedureGUID = Guid.Empty;

            switch (type)
            {
                case CalibrationTypes.tCalibration:
                    IMercuryCalibrationBinaryReadableWritable instrumentResponsetcalibration = null;
                    // Requires instrumentService to be the concrete DSCInstrument, because the
                    // interface alone does not expose IsMultiSample; any other implementation
                    // throws InvalidCastException here.
                    if (((DSCInstrument)instrumentService).IsMultiSample)
                    {
                        // Multi-sample: slope, offset and initial temperature for the R, A, B and
                        // C channels are copied as float with no unit scaling, unlike the
                        // single-sample branch below.
                        var multiTZeroResponse = new DSCCmdGetMultiTZeroResponse();
                        multiTZeroResponse.DeltaT0uVR.Slope = (float)bucket[ThermalScalarIds.DeltaT0RCalSlope].GetDouble();
                        multiTZeroResponse.DeltaT0uVR.Offset = (float)bucket[ThermalScalarIds.DeltaT0RCalOffset].GetDouble();
                        multiTZeroResponse.DeltaT0uVR.InitialTemp = (float)bucket[ThermalScalarIds.DeltaT0RCalTempOffset].GetDouble();
                        multiTZeroResponse.DeltaT0uVA.Slope = (float)bucket[ThermalScalarIds.DeltaT0ACalSlope].GetDouble();
                        multiTZeroResponse.DeltaT0uVA.Offset = (float)bucket[ThermalScalarIds.DeltaT0ACalOffset].GetDouble();
                        multiTZeroResponse.DeltaT0uVA.InitialTemp = (float)bucket[ThermalScalarIds.DeltaT0ACalTempOffset].GetDouble();
                        multiTZeroResponse.DeltaT0uVB.Slope = (float)bucket[ThermalScalarIds.DeltaT0BCalSlope].GetDouble();
                        multiTZeroResponse.DeltaT0uVB.Offset = (float)bucket[ThermalScalarIds.DeltaT0BCalOffset].GetDouble();
                        multiTZeroResponse.DeltaT0uVB.InitialTemp = (float)bucket[ThermalScalarIds.DeltaT0BCalTempOffset].GetDouble();
                        multiTZeroResponse.DeltaT0uVC.Slope = (float)bucket[ThermalScalarIds.DeltaT0CCalSlope].GetDouble();
                        multiTZeroResponse.DeltaT0uVC.Offset = (float)bucket[ThermalScalarIds.DeltaT0CCalOffset].GetDouble();
                        multiTZeroResponse.DeltaT0uVC.InitialTemp = (float)bucket[ThermalScalarIds.DeltaT0CCalTempOffset].GetDouble();


                        // Builds one table row per matrix point: temperature plus eight
                        // coefficient columns, in point order.
                        var multiTZeroCoefficients = new List<TZeroMultiCoefficients>();
                        // Takes the main matrix of the first zone; the file must be an
                        // IResultsFileMain with at least one zone.
                        var matrix = ((IResultsZoneMain)(analysisFile as IResultsFileMain)[0]).Matrix;
                        for (var i = 0; i < matrix.PointCount; i++)
                        {
                            var temp = matrix.GetFloat(VariableConstants.Temperature, i);
                            var rr = matrix.GetFloat(ThermalVariableConstants.CoefficientRr, i);
                            var rsa = matrix.GetFloat(ThermalVariableConstants.CoefficientRsA, i);
                            var cr = matrix.GetFloat(ThermalVariableConstants.CoefficientCr, i);
                            var csa = matrix.GetFloat(ThermalVariableConstants.CoefficientCsA, i);
                            var rsb = matrix.GetFloat(ThermalVariableConstants.CoefficientRsB, i);
                            var csb = matrix.GetFloat(ThermalVariableConstants.CoefficientCsB, i);
                            var rsc = matrix.GetFloat(ThermalVariableConstants.CoefficientRsC, i);
                            var garvanex = matrix.GetFloat(ThermalVariableConstants.CoefficientGarvaNex, i);
                            multiTZeroCoefficients.Add(new TZeroMultiCoefficients() { Temp = temp, RrR = rr, CrR = cr, RsA = rsa, CsA = csa, RsB = rsb, CsB = csb, RsC = rsc, GarvaNex = garvanex });
                        }

                        multiTZeroResponse.SetTzeroCoefficientsTable(multiTZeroCoefficients);
                        // The point count is read back from the table after it is set, so it
                        // reflects what the response actually stored.
                        multiTZeroResponse.NumberOfCalibrationPoint = multiTZeroResponse.TZeroCoefficientsTable.Count;
                        // IsMultiSample is set only in this branch; the single-sample branch
                        // leaves it at its current value.
                        IsMultiSample = true;
                        instrumentResponsetcalibration = multiTZeroResponse;
                    }
                    else
                    {
                        // Single-sample: the four scalars are multiplied by 1,000,000, so a stored
                        // slope of 0.000012 becomes 12. Both initial temperatures come from
                        // base.LowerTemp rather than from scalars.
                        var tzeroResponse = new DSCCmdGetTZeroCalibrationResponse
                        {
                            DeltaTuVSlope = (float)bucket[ThermalScalarIds.DeltaTCalSlope].GetDouble() * 1000000,
                            DeltaTuVOffset = (float)bucket[ThermalScalarIds.DeltaTCalOffset].GetDouble() * 1000000,
                            DeltaT0uVSlope = (float)bucket[ThermalScalarIds.DeltaTZeroCalSlope].GetDouble() * 1000000,
                            DeltaT0uVOffset = (float)bucket[ThermalScalarIds.DeltaTZeroCalOffset].GetDouble() * 1000000,
                            DeltaT0uVInitialTemperature = base.LowerTemp,
                            DeltaTuVInitialTemperature = base.LowerTemp
                        };


                        // Same per-point table as above, but with four coefficient columns (Rr,
                        // Rs, Cr, Cs) plus temperature.
                        var tzeroCoefficients = new List<TzeroCoefficients>();
                        var matrix = ((IResultsZoneMain)(analysisFile as IResultsFileMain)[0]).Matrix;
                        for (var i = 0; i < matrix.PointCount; i++)
                        {
                            var temp = matrix.GetFloat(VariableConstants.Temperature, i);
                            var rr = matrix.GetFloat(ThermalVariableConstants.CoefficientRr, i);
                            var rs = matrix.GetFloat(ThermalVariableConstants.CoefficientRs, i);
                            var cr = matrix.GetFloat(ThermalVariableConstants.CoefficientCr, i);
                            var cs = matrix.GetFloat(ThermalVariableConstants.CoefficientCs, i);
                            tzeroCoefficients.Add(new TzeroCoefficients() { Cr = cr, Cs = cs, Rr = rr, Rs = rs, Temp = temp });
                        }

                        tzeroResponse.SetTzeroCoefficientsTable(tzeroCoefficients);
                        tzeroResponse.NumberOfCalibrationPoint = tzeroResponse.TZeroCoefficientsTable.Count;
                       

                        instrumentResponsetcalibration = tzeroResponse;
                    }

                    // Both branches end here, so tCalibration always leaves a response in place.
                    InstrumentResponse = instrumentResponsetcalibration;
                    break;
                case CalibrationTypes.T1Calibration:
                    //Q points may not be present in case of old tri files
                    bool t1QuadraticAExists = bucket.Contains(ThermalScalarIds.T1QuadraticA);
                    // Slope, offset and initial temperature are copied unscaled. The presence of
                    // QuadraticA alone gates B and C as well; when it is absent, all three
                    // quadratic terms are 0.
                    var t1Response = new DSCCmdGetT1CalibrationResponse()
                    {
                        Slope = (float)bucket[ThermalScalarIds.DeltaTCalSlope].GetDouble(),
                        Offset = (float)bucket[ThermalScalarIds.DeltaTCalOffset].GetDouble(),
                        InitTemp = (float)bucket[ThermalScalarIds.DeltaTCalOffsetC].GetDouble(),
                        QuadraticA = t1QuadraticAExists ? (float)bucket[ThermalScalarIds.T1QuadraticA].GetDouble() : 0f,
                        QuadraticB = t1QuadraticAExists ? (float)bucket[ThermalScalarIds.T1QuadraticB].GetDouble() : 0f,
                        QuadraticC = t1QuadraticAExists ? (float)bucket[ThermalScalarIds.T1QuadraticC].GetDouble() : 0f
                    };
                    InstrumentResponse = t1Response;
                    break;
            }

            //Retrieve the embedded GUID if set
            if (InstrumentResponse != null)
            {
                // If the key is absent or Guid.TryParse fails, procedureGUID stays Empty and a
                // fresh GUID is generated. Two loads of the same file without a stored GUID
                // therefore get different GUIDs.
                if (analysisFile.Metadata.ContainsKey("procedureGUID"))
                {
                    Guid.TryParse(analysisFile.Metadata["procedureGUID"], out procedureGUID);
                }

                ((IMercuryCalibration)InstrumentResponse).GUID = procedureGUID != Guid.Empty ? procedureGUID : Guid.NewGuid();
            }
        }

        /// <summary>
        /// Passes only the services to the base; the summary's own fields keep their default enum
        /// values.
        /// </summary>
        public DscCalData(IDSCInstrument instrumentService, ITestService testService) : base(instrumentService, testService)
        {
        }

        /// <summary>
        /// Wraps a response read from a live instrument.
        /// </summary>
        public DscCalData(IDSCInstrument theMercuryInstrument, IMercuryCalibrationBinaryReadableWritable instrumentResponse) : base(theMercuryInstrument, instrumentResponse)
        {
            // The lid display model comes from the instrument's Cortex model, not from a file.
            _lidDisplayInstrumentModel = theMercuryInstrument.Cortex.Model == MercuryInstrumentModels.BC_127 ? (MercuryInstrumentModels?)MercuryInstrumentModels.BC_127 : null;

            // A live response carries no cooler or lid information, so fixed defaults are used.
            CoolerType = MercuryCoolerTypeEnum.NoCooler;
            LidType = MercuryLidTypeEnum.Unknown;
            SelectedHeatFlowType = theMercuryInstrument.DscCortex.HeatFlowType;

            // The base calibration that others depend on: Dual heat flow means T1Calibration, and
            // any other heat-flow type means tCalibration.
            var type = (SelectedHeatFlowType == MercuryHeatFlowType.Dual) ? CalibrationTypes.T1Calibration : CalibrationTypes.tCalibration;

            #region Dependencies

            // KCell and temperature-transform calibrations depend only on the base calibration. Cp
            // calibrations depend on the base, transform and KCell calibrations, and get a
            // dictionary only when all three are on the instrument. For example, a RevCp response
            // on an instrument without a KCell calibration leaves Dependencies unassigned. Other
            // calibration types also leave it unassigned.
            switch (((IMercuryCalibration)instrumentResponse).CalibrationType)
            {
                case CalibrationTypes.KCellCalibration:
                case CalibrationTypes.TemperatureCalibrationTransform:
                    if (theMercuryInstrument.Cortex.Calibrations.Any(x => x.Key == type))
                    {
                        Dependencies = new Dictionary<CalibrationTypes, Guid>
                        {
                            {type, ((IMercuryCalibration)theMercuryInstrument.Cortex.Calibrations[type]).GUID }
                        };
                    }
                    break;
                case CalibrationTypes.DirectCpCalibration:
                case CalibrationTypes.RevCpCalibration:
                    if (theMercuryInstrument.Cortex.Calibrations.Any(x => x.Key == type))
                    {
                        if (theMercuryInstrument.Cortex.Calibrations.Any(x => x.Key == CalibrationTypes.TemperatureCalibrationTransform))
                        {
                            if (theMercuryInstrument.Cortex.Calibrations.Any(x => x.Key == CalibrationTypes.KCellCalibration))
                            {
                                Dependencies = new Dictionary<CalibrationTypes, Guid>
                                {
                                    {type, ((IMercuryCalibration)theMercuryInstrument.Cortex.Calibrations[type]).GUID },
                                    {CalibrationTypes.TemperatureCalibrationTransform, ((IMercuryCalibration)theMercuryInstrument.Cortex.Calibrations[CalibrationTypes.TemperatureCalibrationTransform]).GUID },
                                    {CalibrationTypes.KCellCalibration, ((IMercuryCalibration)theMercuryInstrument.Cortex.Calibrations[CalibrationTypes.KCellCalibration]).GUID }
                                };
                            }
                        }
                    }


                    break;

            }

            #endregion

            // True only for these three response types; every other response type gives false.
            IsMultiSample = instrumentResponse is DSCCmdGetMultiTZeroResponse || 
                instrumentResponse is DSCCmdGetMultiTemperatureCalibrationResponse || 
                instrumentResponse is DSCCmdGetMultiCellConstantCalibrationResponse;
        }

        //called by LoadRecord during session restore
        public DscCalData(string serialNumber, MercuryHeatFlowType heatFlowType, IMercuryCalibrationBinaryReadableWritable instrumentResponse) : base(serialNumber, instrumentResponse)
        {
            // Session-restore path with no instrument: cooler and lid fall back to defaults, and
            // heat flow is taken from the caller.
            CoolerType = MercuryCoolerTypeEnum.NoCooler;
            LidType = MercuryLidTypeEnum.Unknown;
            
            SelectedHeatFlowType = heatFlowType;
           
            #region Dependencies
            // Dependencies is empty here rather than unassigned, so callers can enumerate it
            // without a null check.
            Dependencies = new Dictionary<CalibrationTypes, Guid>();
            #endregion

            IsMultiSample = instrumentResponse is DSCCmdGetMultiTZeroResponse ||
             instrumentResponse is DSCCmdGetMultiTemperatureCalibrationResponse ||
             instrumentResponse is DSCCmdGetMultiCellConstantCalibrationResponse;
        }

        //this is needed for new 90 file/NEW_DSC test
        public DscCalData() : base()
        { }
        #endregion SetList

        #region GetList

        /// <summary>
        /// Backing field; written directly nowhere, so the setter's notification always fires.
        /// </summary>
        private bool _isMultiSample;
        /// <summary>
        /// Set only from within this class hierarchy: by the constructors, FastReadContent and
        /// CopyFrom.
        /// </summary>
        public bool IsMultiSample
        {
            get
            {
                return _isMultiSample;
            }
            protected set
            {
                _isMultiSample = value;
                RaisePropertyChanged(nameof(IsMultiSample));
            }
        }

        /// <summary>
        /// Either BC_127 or null. It is read only by LidTypeDisplay and is set by the constructors,
        /// FastReadContent and CopyFrom without raising any change event.
        /// </summary>
        private MercuryInstrumentModels? _lidDisplayInstrumentModel;

        MercuryLidTypeEnum _lidType;
        /// <summary>
        /// The setter also raises LidTypeDisplay, because that text is derived from LidType.
        /// </summary>
        public MercuryLidTypeEnum LidType
        {
            get
            {
                return _lidType;
            }
            set
            {
                _lidType = value;
                RaisePropertyChanged(nameof(LidType));
                RaisePropertyChanged(nameof(LidTypeDisplay));
            }
        }

        /// <summary>
        /// Recomputed on every get from LidType and the display model.
        /// </summary>
        public string LidTypeDisplay => MercuryLidTypeLocalizedDisplay.GetDisplayString(LidType, _lidDisplayInstrumentModel);

        /// <summary>
        /// To retain cooler type in summary of tcalibration
        /// </summary>
        private MercuryCoolerTypeEnum _coolerType;
        /// <summary>
        /// Set from the file scalar when loading from a file, and NoCooler on the instrument and
        /// restore paths.
        /// </summary>
        public MercuryCoolerTypeEnum CoolerType
        {
            get
            {
                return _coolerType;
            }
            set
            {
                _coolerType = value;
                RaisePropertyChanged(nameof(CoolerType));
            }
        }

        private MercuryHeatFlowType _selectedHeatFlowType;
        /// <summary>
        /// On the live-instrument path, this value picks the base calibration type for
        /// Dependencies; changing it later does not recompute them.
        /// </summary>
        public MercuryHeatFlowType SelectedHeatFlowType
        {
            get
            {
                return _selectedHeatFlowType;
            }
            set
            {
                _selectedHeatFlowType = value;
                RaisePropertyChanged(nameof(SelectedHeatFlowType));
            }
        }

        #endregion GetList
        #region APIs

        /// <summary>
        /// Maps the response's calibration type to a localized resource string; unmapped types fall
        /// back to the enum name. Requires InstrumentResponse to be set.
        /// </summary>
        public override string LocalizedType
        {
            get
            {
                var calibrationType = ((IMercuryCalibration)base.InstrumentResponse).CalibrationType;
                switch (calibrationType)
                {
                    case CalibrationTypes.tCalibration:
                        return Resources.TZeroCalibration;

                    case CalibrationTypes.T1Calibration:
                        return Resources.T1Calibration;

                    case CalibrationTypes.TemperatureCalibrationTransform:
                        return Resources.TemperatureCalibrationTransform;

                    case CalibrationTypes.KCellCalibration:
                        return Resources.KCellCalibration;

                    case CalibrationTypes.DirectCpCalibration:
                        return Resources.DirectCpCalibration;

                    case CalibrationTypes.RevCpCalibration:
                        return Resources.RevCpCalibration;

                    case CalibrationTypes.IsothermalCellConstant:
                        return Resources.IsothermalCellConstantCalibration;


                    default:
                        return ((IMercuryCalibration)base.InstrumentResponse).CalibrationType.ToString();

                }
            }
        }
        #endregion APIs

        #region Serialization
        /// <summary>
        /// Identifies this object type in the binary stream; Write and Read both pass it, so the
        /// two must stay the same value.
        /// </summary>
        private short ObjectTypeId { get { return 13576; } }

        /// <summary>
        /// Passed to the read helper, but FastReadContent does not branch on the version it
        /// receives.
        /// </summary>
        private Byte Version { get { return 0x01; } }

        //Binary Serialization for persistence - sessions

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // The EAV writer creates or reuses the entity and then calls FastWriteContent to emit
            // the fields.
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, this.Version, FastWriteContent);
        }
        /// <summary>
        /// PreRead decides whether content follows and reports its version and id. FastReadContent
        /// and PostRead run only when it returns true, and that flag is returned to the caller.
        /// </summary>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var versionMan = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte version;
            int id;
            var read = versionMan.PreRead(out version, out id);
            if (read)
            {
                FastReadContent(reader, log, version, o);
                versionMan.PostRead();
            }
            return read;
        }

        /// <summary>
        /// Base fields are written first, then cooler, lid and heat-flow enums, then the
        /// calibration type as a constant with its keyword from the mapping.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
            writer.WriteEnumField(entityId, Fields.CoolerType, typeof(MercuryCoolerTypeEnum), typeof(MercuryCoolerType), (int)CoolerType, TargetFormatFlags.Verbose | TargetFormatFlags.MercuryProject);
            writer.WriteEnumField(entityId, Fields.LidType, typeof(MercuryLidTypeEnum), typeof(MercuryLidType), (int)LidType, TargetFormatFlags.Verbose | TargetFormatFlags.MercuryProject);
            writer.WriteEnumField(entityId, Fields.HeatFlowType, typeof(MercuryHeatFlowType), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryHeatFlowType), (int)SelectedHeatFlowType, TargetFormatFlags.Verbose | TargetFormatFlags.MercuryProject);

            var instrumentResponse = base.InstrumentResponse;
            var calibrationType = ((IMercuryCalibration)instrumentResponse).CalibrationType;

            writer.WriteConstantField(entityId, Fields.CalibrationType, (int)calibrationType, CalibrationTypesToKeyword.Mapping[calibrationType], TargetFormatFlags.Verbose | TargetFormatFlags.MercuryProject);

            // The response is written as a separate entity, and this entity only stores a
            // reference field to it. A response that is not IMercuryCalibrationWritable gets no
            // Calibration field.
            var calibWritable = instrumentResponse as IMercuryCalibrationWritable;
            if (calibWritable != null)
            {
                var entId = MercuryInstrumentItemBinaryWriter.Write((IInstrumentItemWritableAndBinaryWritable)calibWritable, writer);
                writer.WriteField(entityId, Fields.Calibration, entId);
            }
        }

        /// <summary>
        /// Reads in a fixed order: base content, cooler, lid and heat flow as Int32, calibration
        /// type, then the response body. Reordering these reads would assign values to the wrong
        /// fields.
        /// </summary>
        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            base.Read(reader, log, o);

            // Writes go to the backing fields, so no change events fire for these three.
            _coolerType = (MercuryCoolerTypeEnum)reader.ReadInt32();
            _lidType = (MercuryLidTypeEnum)reader.ReadInt32();
            _selectedHeatFlowType = (MercuryHeatFlowType)reader.ReadInt32();

            var calibrationType = (CalibrationTypes)reader.ReadInt32();
            // Multi-sample is taken from the current instrument service, not from stored data, and
            // requires it to be a DSCInstrument.
            var isMultiSample = ((DSCInstrument)_instrumentService).IsMultiSample;
            IMercuryCalibrationWritable instrumentResponse = null;
            // Chooses an empty concrete response for the stored type and sample mode. An unlisted
            // type leaves it null, which skips the body read and keeps the existing
            // InstrumentResponse.
            switch (calibrationType)
            {
                case CalibrationTypes.tCalibration:
                    instrumentResponse = isMultiSample ? 
                        (IMercuryCalibrationWritable)new DSCCmdGetMultiTZeroResponse() : new DSCCmdGetTZeroCalibrationResponse();
                    break;
                case CalibrationTypes.T1Calibration:
                    instrumentResponse = new DSCCmdGetT1CalibrationResponse();
                    break;
                case CalibrationTypes.KCellCalibration:
                    // The single-sample KCell response also needs the instrument's Cortex model.
                    instrumentResponse = isMultiSample
                        ? new DSCCmdGetMultiCellConstantCalibrationResponse(fromDisk: true)
                        : (IMercuryCalibrationWritable)new DSCCmdGetCellConstantCalibrationResponse(fromDisk: true, _instrumentService.Cortex.Model);
                    break;
                case CalibrationTypes.TemperatureCalibrationTransform:
                    instrumentResponse = isMultiSample ?
                        (IMercuryCalibrationWritable)new DSCCmdGetMultiTemperatureCalibrationResponse(fromDisk: true)
                        : (IMercuryCalibrationWritable)new DSCCmdGetTemperatureCalibrationResponse(fromDisk: true);
                    break;
                case CalibrationTypes.DirectCpCalibration:
                    instrumentResponse = isMultiSample ?
                        (IMercuryCalibrationWritable)new DSCCmdGetMultiSampleHeatCapacityCalibrationResponse() : new DSCCmdGetHeatCapacityCalibrationResponse();
                    break;
                case CalibrationTypes.RevCpCalibration:
                    instrumentResponse = isMultiSample ? 
                        (IMercuryCalibrationWritable)new DSCCmdGetMultiSampleRevHeatCapacityCalibrationResponse() : new DSCCmdGetRevHeatCapacityCalibrationResponse();
                    break;
                case CalibrationTypes.IsothermalCellConstant:
                    instrumentResponse = new IsothermalKCellCalibrationResponse();
                    break;
            }

            if (instrumentResponse != null)
            {
                // Fills the new response from the stream before it replaces the base
                // InstrumentResponse.
                MercuryInstrumentItemBinaryReader.ReadFromBinary((IInstrumentItemBinaryReadable)instrumentResponse, reader);
                base.InstrumentResponse = (IMercuryCalibrationBinaryReadableWritable)instrumentResponse;
            }
            // Going through the setter raises IsMultiSample. The lid display model is recomputed
            // from the instrument's model, as in the live-instrument constructor.
            IsMultiSample = isMultiSample;
            _lidDisplayInstrumentModel = ((MercuryInstrument)_instrumentService).Cortex.Model == MercuryInstrumentModels.BC_127 ? (MercuryInstrumentModels?)MercuryInstrumentModels.BC_127 : null;
        }
        #endregion Serialization

        #region Cloneable, DeepClonable

        /// <summary>
        /// Creates an empty summary and copies into it while holding the lock on Key, so this
        /// instance is not changed mid-copy.
        /// </summary>
        public override object Clone()
        {
            lock (Key)
            {
                var result = new DscCalData();
                result.CopyFrom(this);
                return result;
            }
        }

        /// <summary>
        /// Base state is copied first. The check requires o to be a DscCalData. The display model
        /// is copied directly, while the remaining fields go through setters, so this instance
        /// raises change events for each of them.
        /// </summary>
        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                base.CopyFrom(o);
                CheckParameter.ForNull(o, null);
                var other = o as DscCalData;
                CheckParameter.ForAsFailure(other, null);

                _lidDisplayInstrumentModel = other._lidDisplayInstrumentModel;
                LidType = other.LidType;
                CoolerType = other.CoolerType;
                SelectedHeatFlowType = other.SelectedHeatFlowType;
                IsMultiSample = other.IsMultiSample;
            }
        }
        #endregion Cloneable, DeepClonable
    }
}
