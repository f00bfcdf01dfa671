/*
 * Turns an SDT calibration into a summary object that wraps an instrument calibration response,
 * held in InstrumentResponse, and stores that response in a results database. The four-argument
 * constructor reads scalars and one matrix zone of an analysis file, chosen by calibration type.
 * It then builds the matching response, pads some point lists to a fixed length, gives the
 * response a GUID and derives the gas type. FastWriteContent and FastReadContent must keep the
 * same field order: base content, the calibration type as an int, the calibration itself, then the
 * thermocouple type. Clone and CopyFrom carry ThermocoupleType on top of what the base class
 * copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using ProcedureType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Analysis;
using CalroVex.ThermalResources.Properties;
using Immutable2;
using MercurySourceTwoGasType = CalroVex.Thermal.Mercury.InstrumentSupport.MercurySourceTwoGasType;

namespace CalroVex.InstrumentTriosMercurySDT.CalibrationSummarySdt
{
    public class SdtCalData : CalibrationSummaryBase, ISdtCalData
    {
        
        // Instead of using the Measured Baseline Values for the number of points, to get the best
        // fit into the EDT Plot use a constant value of 320 points. 
        private const int _numberOfBaselinePoints = 320;
        /// <summary>
        /// Backing field for ThermocoupleType; the property setter also raises a change
        /// notification, so constructors assign through the property.
        /// </summary>
        private MercuryThermocoupleTypeEnum _thermocoupleType;

        #region ConstructionAndCleanup

        /// <summary>
        /// This Ctor is used by calibration analysis and its counterpart is SdtCalData.ctor(2-arg version)
        /// which takes an IMercuryCalibrationBinaryReadableWritable rather than a ResultsFileAnalysis.
        /// </summary>
        public SdtCalData(
            IMercuryInstrument instrumentService,
            ITestService testService,
            IResultsFile analysisFile,
            CalibrationTypes type
            )
            : base(instrumentService, testService, analysisFile)
        {
            // All single-value calibration results, such as beam weights, gains and gas settings,
            // come from the main scalar bucket, while point lists come from matrix zones below.
            var scalarBucket = analysisFile.ScalarPool.MainBucket;

            //Thermocouple Type
            ThermocoupleType = (MercuryThermocoupleTypeEnum)scalarBucket[ThermalScalarIds.ThermocoupleType_int].GetInt();
            
            // Stays empty unless the file metadata holds a GUID that parses; the GUID step after
            // the switch relies on that.
            Guid guid = Guid.Empty;
            ResultsMatrix resultsMatrix;

            // bulding an instruemntResponse based or the cal type
            switch (type)
            {
                // Weight calibration is built from scalars alone, with no matrix zone, by copying
                // each stored beam weight, gain and ratio into the response.
                case CalibrationTypes.Weight:
                    var binWrite = new SDTCmdGetWeightCalibrationResponse()
                    {
                        ReferenceBeamWeight = scalarBucket[ThermalScalarIds.ReferenceBeamWeight_mv].GetFloat(),
                        ReferenceBeamWeightAt200C = scalarBucket[ThermalScalarIds.ReferenceBeamWeight200_mv].GetFloat(),
                        ReferenceBeamGain = scalarBucket[ThermalScalarIds.ReferenceBeamGain_mg_mv].GetFloat(),
                        SampleBeamWeight = scalarBucket[ThermalScalarIds.SampleBeamWeight_mv].GetFloat(),
                        SampleBeamWeightAt200C = scalarBucket[ThermalScalarIds.SampleBeamWeight200_mv].GetFloat(),
                        SampleBeamGain = scalarBucket[ThermalScalarIds.SampleBeamGain_mg_mv].GetFloat(),
                        WeightRatio = scalarBucket[ThermalScalarIds.WeightRatio_float].GetFloat(),
                        ReferenceWeight = scalarBucket[ThermalScalarIds.ReferenceWeight_mg].GetFloat(),
                        SampleWeight = scalarBucket[ThermalScalarIds.SampleWeight_mg].GetFloat()
                    };
                    InstrumentResponse = binWrite;
                    break;
                // Baseline reads the Calibration procedure zone, whereas the HeatFlowProfile,
                // DualDeltaT and DualWeight cases read zones of the TWareCalibration procedure.
                case CalibrationTypes.Baseline:
                    resultsMatrix =
                        analysisFile
                        .GetZone(ProcedureType.Calibration, CalProperty.Baseline)
                        .Matrix;
                    var binDTBase = new SDTCmdGetDeltaTBaselineCalibrationResponse();

                    var baseList = new List<SdtDeltaTBaselineValues>();
                    // Each matrix row becomes one point pairing the raw reference temperature with
                    // the uncalibrated temperature difference.
                    for (var i = 0; i < resultsMatrix.PointCount; i++)
                    {
                        var cal72T = resultsMatrix.GetFloat(ThermalVariableConstants.RefTempRawC, i);

                        var cal72D =
                            resultsMatrix.GetFloat(SDTBaselineAnalysisVariables.UncalibratedTemperatureDifference, i);

                        baseList.Add(new SdtDeltaTBaselineValues
                        {
                            Temp = cal72T,
                            Baseline = cal72D
                        });
                    }
                    // after loading and building the values for the 72T array, the rest of the array is to appended with the
                    // same values. The instrument always expects to receive 320 points for the deltaT Baseline cal. 
                    var DTbase = baseList.LastOrDefault();
                    // Repeats the last real point until the list holds 320 entries; for example,
                    // 250 measured points get 70 copies of point 249, giving 320. With 320 or more
                    // points the loop does not run and the list keeps every point.
                    for (var i = resultsMatrix.PointCount; i < _numberOfBaselinePoints; i++)
                    {
                        var cal72T = resultsMatrix.GetFloat(ThermalVariableConstants.RefTempRawC, i);
                        var cal72D =
                                resultsMatrix.GetFloat(SDTBaselineAnalysisVariables.UncalibratedTemperatureDifference, i);
                        // The padded entry takes the last real point's values rather than the
                        // cal72T and cal72D values read just above it.
                        baseList.Add(new SdtDeltaTBaselineValues
                        {
                            Temp = DTbase.Temp,
                            Baseline = DTbase.Baseline
                        });
                    }

                    binDTBase.CalPoints = baseList;
                    // The point count is taken from the final list, so after padding it is 320
                    // unless the matrix already held more.
                    binDTBase.NumberofPoints = binDTBase.CalPoints.Count;
                    InstrumentResponse = binDTBase;
                    break;
                // Heat flow profile points are passed on as they are, with no padding, so the
                // response holds exactly PointCount points.
                case CalibrationTypes.HeatFlowProfile:
                    resultsMatrix =
                        analysisFile
                        .GetZone(ProcedureType.TWareCalibration, CalProperty.Cp)
                        .Matrix;
                    var binWrite1 = new SDTCmdGetHeatFlowCalibrationResponse();
                    var listOfHFCalData = new List<MercuryHeatFlowCalibrationPoint>();
                    for (var i = 0; i < resultsMatrix.PointCount; i++)
                    {
                        var temp = resultsMatrix.GetFloat(SDTHeatFlowAnalysisVariables.TemperatureVariable, i);
                        var ecurve = resultsMatrix.GetFloat(SDTHeatFlowAnalysisVariables.Ecurve, i);
                        // The DeltaT variable becomes the point's Baseline, next to the E-curve
                        // value at the same temperature.
                        var fitCurve = resultsMatrix.GetFloat(SDTHeatFlowAnalysisVariables.DeltaTVariable, i);
                        listOfHFCalData.Add(new MercuryHeatFlowCalibrationPoint()
                        {
                            Temperature = temp,
                            Baseline = fitCurve,
                            ECurve = ecurve
                        });
                    }
                    binWrite1.ListOfCalibrationPoints = listOfHFCalData;

                    InstrumentResponse = binWrite1;
                    break;
                case CalibrationTypes.DualDeltaT:
                    resultsMatrix =
                        analysisFile
                        .GetZone(ProcedureType.TWareCalibration, CalProperty.DualDeltaT)
                        .Matrix;
                    var binWrite3 = new SDTCmdGetDualDeltaTCalibrationResponse();

                    for (var i = 0; i < resultsMatrix.PointCount; i++)
                    {
                        var temp = resultsMatrix.GetFloat(SDTDualDeltaTAnalysisVariables.Temperature, i);
                        var deltaTA = resultsMatrix.GetFloat(SDTDualDeltaTAnalysisVariables.DeltaTA, i);
                        var deltaTB = resultsMatrix.GetFloat(SDTDualDeltaTAnalysisVariables.DeltaTB, i);
                        // Channel A becomes the sample delta T and channel B the reference delta
                        // T; the same A-to-sample, B-to-reference mapping is used for dual weight.
                        binWrite3.DualDeltaTList.Add(new SDTDualDeltaTPoints
                        {
                            ReferenceDeltaT = deltaTB,
                            SampleDeltaT = deltaTA,
                            Temperature = temp
                        });
                    }

                    var DualDeltaTRef = binWrite3.DualDeltaTList.LastOrDefault();
                    // Pads to 320 points in the same way as Baseline, copying the last measured
                    // point.
                    for (var i = resultsMatrix.PointCount; i < _numberOfBaselinePoints; i++)
                    {
                        binWrite3.DualDeltaTList.Add(new SDTDualDeltaTPoints
                        {
                            ReferenceDeltaT = DualDeltaTRef.ReferenceDeltaT,
                            SampleDeltaT = DualDeltaTRef.SampleDeltaT,
                            Temperature = DualDeltaTRef.Temperature
                        });
                    }
                    binWrite3.NumberofPoints = binWrite3.DualDeltaTList.Count;
                    InstrumentResponse = binWrite3;
                    break;
                case CalibrationTypes.DualWeight:
                    resultsMatrix =
                        analysisFile
                        .GetZone(ProcedureType.TWareCalibration, CalProperty.DualWeight)
                        .Matrix;
                    var binWrite4 = new SDTCmdGetDualWeightCalibrationResponse();

                    for (var i = 0; i < resultsMatrix.PointCount; i++)
                    {
                        var temp = resultsMatrix.GetFloat(SDTDualWeightAnalysisVariables.Temperature, i);

                        //RefWt and SampleWt need to go into NanoGrams. The weightsMatrix Is storing them in mg. 
                        var sampleWeight = resultsMatrix.GetFloat(SDTDualWeightAnalysisVariables.WeightA, i) * 1.0e6f;   //WeightA for the SampleWeight
                        var referenceWeight = resultsMatrix.GetFloat(SDTDualWeightAnalysisVariables.WeightB, i) * 1.0e6f;   //WeightB for the ReferenceWeight
                        binWrite4.DualWeightList.Add(new SDTDualWeightPoints
                        {
                            ReferenceWeight = referenceWeight,
                            SampleWeight = sampleWeight,
                            Temperature = temp
                        });
                    }
                    // Dual weight is not padded, so the count equals the matrix point count.
                    binWrite4.NumberofPoints = resultsMatrix.PointCount;
                    InstrumentResponse = binWrite4;
                    break;
                // No response is built for Tall or for unlisted types here; InstrumentResponse
                // keeps whatever the base constructor left, and the GUID step below acts only if
                // that is non-null.
                case CalibrationTypes.Tall:
                    break;
                default:
                    break;
            }

            // Every response built above gets a GUID, taken from the file's procedure GUID when
            // present and otherwise newly generated.
            if (InstrumentResponse != null)
            {
                if (analysisFile.Metadata.ContainsKey("procedureGUID"))
                {
                    // TryParse leaves guid empty when the text does not parse, which falls through
                    // to a new GUID.
                    Guid.TryParse(analysisFile.Metadata["procedureGUID"], out guid);
                }
                ((IMercuryCalibration)InstrumentResponse).GUID = (guid == Guid.Empty) ? Guid.NewGuid() : guid;
            }


            // One often-needed piece of info that is kept in the calibration 
            // object is the Sample Gas Type.  This information is derived 
            // from the sourceGasSelect scalar, with a best guess of the gas
            // type when the scalars are missing.
            MercurySampleGasInputState gasInputState;
            // With no source-selection scalar the gas input is taken to be Purge, so the second
            // gas type id is used.
            if (scalarBucket.Contains(ThermalScalarIds.GasSourceSelection))
            {
                gasInputState = (MercurySampleGasInputState)scalarBucket[ThermalScalarIds.GasSourceSelection].GetInt();
            }
            else
            {
                gasInputState = MercurySampleGasInputState.Purge;
            }

            // Sample input reads GasType1Id and any other input reads GasType2Id; in both branches
            // a missing id defaults to Air.
            if (gasInputState == MercurySampleGasInputState.Sample)
            {
                if (scalarBucket.Contains(ThermalScalarIds.GasType1Id))
                {
                    GasType = (MercurySourceTwoGasType)scalarBucket[ThermalScalarIds.GasType1Id].GetInt();
                }
                else
                {
                    GasType = MercurySourceTwoGasType.Air;
                }
            }
            else
            {
                if (scalarBucket.Contains(ThermalScalarIds.GasType2Id))
                {
                    GasType = (MercurySourceTwoGasType)scalarBucket[ThermalScalarIds.GasType2Id].GetInt();
                }
                else
                {
                    GasType = MercurySourceTwoGasType.Air;
                }
            }
        }

        /// <summary>
        /// This Ctor is used by CalibrationManager.Restore(2+ arg versions) and its counterpart is
        /// SdtCalData.ctor(4-arg version) which takes a ResultsFileAnalysis rather than
        /// an IMercuryCalibrationBinaryReadableWritable.
        /// </summary>
        public SdtCalData(
            IMercuryInstrument instrumentService,
            ITestService testService
            )
            :
            base(instrumentService, testService)
        {
            // Leaves all SDT-specific state at its defaults; the caller restores
            // InstrumentResponse and ThermocoupleType afterwards, for example by reading the
            // fast-serialized data.
            return;
        }

        /// <summary>
        /// This Ctor is used by:
        ///     Restore.PreFastSerializationNonTriFileCalibrations.CalibrationsToEntityAttributeValueTable.ConvertCalibrations
        /// and its counterpart is SdtCalData.ctor(4-arg version) which takes a ResultsFileAnalysis rather than
        /// an IMercuryCalibrationBinaryReadableWritable.
        /// </summary>
        public SdtCalData(
            IMercuryInstrument theMercuryInstrument,
            IMercuryCalibrationBinaryReadableWritable instrumentResponse
            )
            :
            base(theMercuryInstrument, instrumentResponse)
        {
            // A bare instrument response carries no thermocouple information, so the type is
            // marked Unknown.
            ThermocoupleType = MercuryThermocoupleTypeEnum.Unknown;
        }

        /// <summary>
        /// This Ctor is used by:
        ///     Restore.PreFastSerializationNonTriFileCalibrations.MercuryCalibrationHandlerMercury.RestoreCalibrations
        /// </summary>
        public SdtCalData()
        {
            // Needed by Clone, which builds an empty instance and fills it through CopyFrom.
            return;
        }

        #endregion

        #region ISdtCalData Members

        public MercuryThermocoupleTypeEnum ThermocoupleType
        {
            get
            {
                return _thermocoupleType;
            }
            set
            {
                _thermocoupleType = value;
                RaisePropertyChanged("ThermocoupleType");
            }
        }

        /// <summary>
        /// Maps the wrapped response's calibration type to a display string; types without a
        /// resource, such as Temperature, KCell or HeatFlowProfile, show the enum name.
        /// </summary>
        public override string LocalizedType
        {
            get
            {
                // Assumes InstrumentResponse is set and implements IMercuryCalibration.
                CalibrationTypes type = ((IMercuryCalibration)InstrumentResponse).CalibrationType;
                switch (type)
                {
                    case CalibrationTypes.Weight:
                        return Resources.WeightCalibration;

                    case CalibrationTypes.Baseline:
                        return Resources.DTASignalSetup;

                    case CalibrationTypes.HeatFlow:
                        return Resources.HeatFlowCalibration;

                    case CalibrationTypes.DualDeltaT:
                        return Resources.DualDeltaT;

                    case CalibrationTypes.DualWeight:
                        return Resources.DualWeight;

                    case CalibrationTypes.RevCp:
                        return Resources.RevCpCalibration;

                    default:
                        return ((IMercuryCalibration)InstrumentResponse).CalibrationType.ToString();
                }
            }
        }

        public override object Clone()
        {
            // Locks on Key so the source is not changed while it is being copied.
            lock (Key)
            {
                var c = new SdtCalData();
                // CopyFrom does the real work, so base-class state and ThermocoupleType are both
                // carried over.
                c.CopyFrom(this);
                return c;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // we don't always know what implementation we should be receiving here
                base.CopyFrom(o);

                CheckParameter.ForNull(o);
                var other = o as SdtCalData;
                CheckParameter.ForAsFailure(other);

                // ThermocoupleType is the only field this class adds to the base copy.
                ThermocoupleType = other.ThermocoupleType;
                return;
            }
        }

        #endregion


        #region FastSerialization


        /// <summary>
        /// Identifies SdtCalData records in the serialized stream; WriteObject stores it and Read
        /// passes it to the read helper, so both sides must use the same value.
        /// </summary>
        private short ObjectTypeId
        {
            get { return 13581; } 
        }

        /// <summary>
        /// Version 2 added the thermocouple type field; FastReadContent reads that field only for
        /// versions above 1.
        /// </summary>
        private byte Version
        {
            get { return 2; }
        }


        public override EntityId? Write(
            IWriter writer,
            object context,
            EntityId? entityIdToUse = null,
            Keyword elementKeyword = null
            )
        {
            // WriteObject writes the record header from the type id and version and calls
            // FastWriteContent back for the body.
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        public override bool Read(
            System.IO.BinaryReader reader,
            CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log,
            object o
            )
        {
            // The helper checks the record header against this type's id and version before the
            // content is read.
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte whateverIsInTheVersionField;
            int endPoint;
            // PreRead reports the stored version byte, which is handed to FastReadContent so older
            // records are read without the newer fields.
            if (helper.PreRead(out whateverIsInTheVersionField, out endPoint))
            {
                FastReadContent(reader, log, whateverIsInTheVersionField, o);
                // PostRead is called only after a successful content read; when PreRead fails,
                // nothing is read and false is returned.
                helper.PostRead();
                return true;
            }
            return false;
        }

        private void FastWriteContent(
            IWriter writer,
            EntityId entityId,
            object context
            )
        {
            // Base content is written first, and FastReadContent reads it first, so the two orders
            // must match.
            base.Write(
                writer,
                context,
                entityId
                );

            var calibration = InstrumentResponse;
            var calType = ((IMercuryCalibration)calibration).CalibrationType;
            // The keyword comes from a mapping of calibration types, so each type written here
            // needs an entry there.
            var calibrationKeyword = CalibrationTypesToKeyword.Mapping[calType];
            // The calibration type is written before the calibration so the reader can create the
            // right response type before reading its data.
            writer.WriteConstantField(entityId, Fields.CalibrationType, (int)calType, calibrationKeyword);

            // A response that is not writable is left out, and only its type is stored.
            if (InstrumentResponse is IMercuryCalibrationWritable)
            {
                var argumentToUse = (IMercuryCalibrationWritable)calibration;
                EntityId? possibleCalEntityId = MercuryInstrumentItemBinaryWriter.Write(
                    argumentToUse,
                    writer
                    );
                writer.WriteField(entityId, Fields.Calibration, possibleCalEntityId);
            }

            // Written last; version 1 records end without it, which is why the reader checks the
            // version.
            writer.WriteEnumField(entityId, Fields.ThermocoupleType, typeof(MercuryThermocoupleTypeEnum), typeof(ThermocoupleType), (int)ThermocoupleType);
        }

        private void FastReadContent(
            System.IO.BinaryReader reader,
            IFastSerializationLog log,
            byte thisVersion,
            object o
            )
        {
            base.Read(
                reader,
                log,
                o
                );

            // Reads the int written as the constant CalibrationType field and uses it to choose
            // which response class to create.
            var calibrationType = (CalibrationTypes)reader.ReadInt32();

            IMercuryCalibrationWritable calSummary = null;
            // Mas, Tall and unlisted types create nothing, so InstrumentResponse keeps its current
            // value and no calibration data is read for them.
            switch (calibrationType)
            {
                case CalibrationTypes.Weight:
                    calSummary = new SDTCmdGetWeightCalibrationResponse();
                    break;
                case CalibrationTypes.Temperature:
                    calSummary = new SDTCmdGetTemperatureCalibrationResponse();
                    break;
                case CalibrationTypes.Baseline:
                    calSummary = new SDTCmdGetDeltaTBaselineCalibrationResponse();
                    break;
                case CalibrationTypes.HeatFlow:
                    calSummary = new SDTCmdGetHeatFlowCalibrationResponse();
                    break;
                case CalibrationTypes.KCell:
                    calSummary = new SDTCmdGetKCellCalibrationResponse();
                    break;
                case CalibrationTypes.DualWeight:
                    calSummary = new SDTCmdGetDualWeightCalibrationResponse();
                    break;
                case CalibrationTypes.DualDeltaT:
                    calSummary = new SDTCmdGetDualDeltaTCalibrationResponse();
                    break;
                case CalibrationTypes.RevCp:
                    calSummary = new SDTCmdGetRevHeatCapacityCalibrationResponse();
                    break;
                case CalibrationTypes.Mas:
                    break;
                case CalibrationTypes.Tall:
                    break;
                default:
                    break;
            }

            if (calSummary != null)
            {
                // Fills the new response from the stream, then stores it as the wrapped response.
                MercuryInstrumentItemBinaryReader.ReadFromBinary(calSummary, reader);
                InstrumentResponse = (IMercuryCalibrationBinaryReadableWritable)calSummary;
            }

            // Version 1 data has no thermocouple field, so ThermocoupleType keeps its current
            // value in that case.
            if (thisVersion > 1)
            {
                ThermocoupleType = (MercuryThermocoupleTypeEnum)reader.ReadInt32();
            }
        }


        #endregion

    }
}
