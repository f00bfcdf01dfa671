/*
 * Wraps a TMA instrument calibration response as a calibration summary entry. The analysis-file
 * constructor builds a temperature table from the first result's matrix when the type is
 * TmaTemperatureCal. If a response exists, it stamps it with the file's procedure Guid or a fresh
 * one, then reads probe type and gas type from the main scalar bucket. Write lets the base class
 * write first, then adds a legacy placeholder, the calibration type and, for writable responses,
 * the calibration entity and probe type. Read mirrors that order, picks the response class from
 * the stored type, and reads probe type only for version 2 or later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CalroVex.CommonComponents.General;
using SuperValue = CalroVex.CommonComponents.General.SuperValue;
using SuperList = CalroVex.CommonComponents.General.SuperList;
using Immutable2;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General;

using CalroVex.Common.Variables;
using CalroVex.Common.LegacyTriFileFormat;
using ProbeType = CalroVex.Common.LegacyTriFileFormat.ProbeType;
using MercurySourceTwoGasType = CalroVex.Thermal.Mercury.InstrumentSupport.MercurySourceTwoGasType;
using FFtoTRIData = CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentTriosTma.CalibrationSummaryTma
{
    /// <summary>
    /// Summary description for TmaCalData.
    /// </summary>
    public class TmaCalData : CalibrationSummaryBase, ITmaCalData
    {
        ProbeTypeEnum _probeType;


        public TmaCalData(IMercuryInstrument instrumentService, ITestService testService, IResultsFile analysisFile,
            CalibrationTypes type)
            : base(instrumentService, testService, analysisFile)
        {
            // Stays Empty unless the metadata holds a parsable Guid. An Empty value makes the code
            // below generate a new Guid.
            Guid procedureGuid = Guid.Empty;
            // For any other type no response is built here, so the Guid block below runs only if
            // InstrumentResponse was already set by the base constructor.
            if (type == CalibrationTypes.TmaTemperatureCal)
            {
                TmaCmdGetTempCalResponse response = new TmaCmdGetTempCalResponse();

                response.TemperatureTableList = new List<TMATemperatureCalTable>();
                // Adds one table row per matrix point of analysisFile[0]; a matrix of 3 points
                // gives 3 rows. CorrectTemp comes from the IdDimensionChange_um column and
                // ObservedTemp from the Temperature column.
                for (int i = 0; i < analysisFile[0].Matrix.PointCount; i++)
                {
                    response.TemperatureTableList.Add(new TMATemperatureCalTable()
                    {
                        CorrectTemp = analysisFile[0].Matrix.GetFloat(ThermalVariableConstants.IdDimensionChange_um, i),
                        ObservedTemp = analysisFile[0].Matrix.GetFloat(VariableConstants.Temperature, i)
                    });
                }
                InstrumentResponse = response;
            }
            if (InstrumentResponse != null)
            {
                if (analysisFile.Metadata.ContainsKey("procedureGUID"))
                {
                    // If parsing fails, TryParse leaves procedureGuid as Guid.Empty, so the
                    // fallback below applies.
                    Guid.TryParse(analysisFile.Metadata["procedureGUID"], out procedureGuid);
                }

                // For example, metadata with no procedureGUID, or with an unparsable value, gets a
                // newly generated Guid.
                InstrumentResponse.GUID = (procedureGuid != Guid.Empty) ? procedureGuid : Guid.NewGuid();
            }

            // When the scalar is absent, ProbeType keeps its default enum value.
            if (analysisFile.ScalarPool.MainBucket.Contains(ThermalScalarIds.ProbeType))
            {
                ProbeType = (ProbeTypeEnum)analysisFile.ScalarPool.MainBucket[ThermalScalarIds.ProbeType].GetInt();
            }

            MercurySampleGasInputState gasSourceSelection;
            if (analysisFile.ScalarPool.MainBucket.Contains(ThermalScalarIds.GasSourceSelection))
            {
                gasSourceSelection =
                    (MercurySampleGasInputState)analysisFile.ScalarPool.MainBucket[
                        ThermalScalarIds.GasSourceSelection].GetInt();
            }
            else
            {
                // Legacy support
                gasSourceSelection = MercurySampleGasInputState.GasTypeNotSet;
            }

            // Only SourceOneSelected reads GasType1Id. Every other state, including GasTypeNotSet
            // from files without the selection scalar, reads GasType2Id.
            if (gasSourceSelection == MercurySampleGasInputState.SourceOneSelected)
            {
                if (analysisFile.ScalarPool.MainBucket.Contains(ThermalScalarIds.GasType1Id))
                {
                    GasType =
                        (MercurySourceTwoGasType)
                        analysisFile.ScalarPool.MainBucket[ThermalScalarIds.GasType1Id].GetInt();
                }
                else
                {
                    // Legacy support
                    GasType = MercurySourceTwoGasType.GasTypeNotSet;
                }
            }
            else
            {
                if (analysisFile.ScalarPool.MainBucket.Contains(ThermalScalarIds.GasType2Id))
                {
                    GasType =
                        (MercurySourceTwoGasType)
                        analysisFile.ScalarPool.MainBucket[ThermalScalarIds.GasType2Id].GetInt();
                }
                else
                {
                    // Legacy support
                    GasType = MercurySourceTwoGasType.GasTypeNotSet;
                }
            }
        }

        /// <summary>
        /// No response is created, so InstrumentResponse is left to the base class.
        /// </summary>
        public TmaCalData(IMercuryInstrument instrumentService, ITestService testService)
            : base(instrumentService, testService)
        { }

        public TmaCalData(IMercuryInstrument theMercuryInstrument, IMercuryCalibrationBinaryReadableWritable instrumentResponse) : 
            base(theMercuryInstrument, instrumentResponse)
        {
            // Only Temperature responses are kept here. The as-cast yields null if the object is
            // not a TmaCmdGetTempCalResponse.
            if (instrumentResponse.CalibrationType == CalibrationTypes.Temperature)
            {
                InstrumentResponse = instrumentResponse as TmaCmdGetTempCalResponse;
            }
        }

        public TmaCalData()
        {
        }

        public ProbeTypeEnum ProbeType
        {
            get { return _probeType; }
            private set
            {
                _probeType = value;
                RaisePropertyChanged("ProbeType");
            }
        }

        /// <summary>
        /// Requires a non-null InstrumentResponse. It returns the localized text for Temperature
        /// and the enum name for any other type.
        /// </summary>
        public override string LocalizedType
        {
            get
            {
                if (InstrumentResponse.CalibrationType == CalibrationTypes.Temperature)
                {
                    return ThermalResources.Properties.Resources.TemperatureCalibration;
                }
                
                return InstrumentResponse.CalibrationType.ToString();
            }
        }


        public override object Clone()
        {
            // Locks on Key so the source cannot change while CopyFrom copies it.
            lock (Key)
            {
                TmaCalData clone = new TmaCalData();
                clone.CopyFrom(this);
                return clone;
            }
        }

        /// <summary>
        /// Copies the base state and the probe type.
        /// </summary>
        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // Base state is copied first; the null and type checks then guard the cast that
                // reads ProbeType.
                base.CopyFrom(o);
                CheckParameter.ForNull(o);
                CheckParameter.ForAsFailure(o as TmaCalData);
                ProbeType = ((TmaCalData)o).ProbeType;
            }
        }

        /// <summary>
        /// Version 2 adds the trailing probe type that FastReadContent reads only when the stored
        /// version is above 1.
        /// </summary>
        private short ObjectTypeId => 13819;
        private byte Version => 2;

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }


        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte objVersion;
            int numFields;
            bool status = helper.PreRead(out objVersion, out numFields);
            if (status)
            {
                FastReadContent(reader, log, objVersion, o);
                helper.PostRead();
            }

            return status;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The base content is written first under the same entity. FastReadContent calls
            // base.Read first to match.
            base.Write(writer, context, entityId);

            // Pairs with the ReadInt32 marked legacy in FastReadContent, which keeps the
            // calibration type at the expected offset.
            writer.WriteLegacyFormatOnly(0);

            IMercuryCalibrationBinaryReadableWritable instrumentResponse = InstrumentResponse;              
            CalibrationTypes type = instrumentResponse.CalibrationType;
            // The calibration type is written as an int plus its keyword. Read casts the int back
            // to CalibrationTypes to choose the response class.
            writer.WriteConstantField(entityId,
                        Fields.CalibrationType, (int)type,
                        CalibrationTypesToKeyword.Mapping[type], TargetFormatFlags.TriFormat | TargetFormatFlags.BJectFormat);

            // If the response is not IMercuryCalibrationWritable, neither the calibration nor the
            // probe type is written.
            IMercuryCalibrationWritable mercuryCalibration = instrumentResponse as IMercuryCalibrationWritable;
            if (mercuryCalibration != null)
            {            
                EntityId? calibration = MercuryInstrumentItemBinaryWriter.Write(mercuryCalibration, writer);
                writer.WriteField(entityId, Fields.Calibration, calibration);
                
                // Maps ProbeTypeEnum to the legacy ProbeType enum for the written field.
                writer.WriteEnumField(entityId, Fields.ProbeType, typeof(ProbeTypeEnum),
                    typeof(ProbeType), (int) ProbeType, TargetFormatFlags.TriFormat | TargetFormatFlags.BJectFormat);
            }
        }
        
        void FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            base.Read(reader, log, o);
            reader.ReadInt32(); // legacy
            CalibrationTypes type = (CalibrationTypes)reader.ReadInt32();

            IMercuryCalibrationWritable calibration = null;
            // Only Temperature, CTE and MTMACTE produce a response object. Other types leave
            // calibration null, so nothing more is read for it and InstrumentResponse keeps its
            // previous value.
            switch (type)
            {
                case CalibrationTypes.Temperature:
                    calibration = new TmaCmdGetTempCalResponse();
                    break;
                case CalibrationTypes.CTE:
                    calibration = new InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal.TmaCmdGetCTECalConstantResponse();
                    break;
                case CalibrationTypes.MTMACTE:
                    calibration = new InstrumentMercuryTypesTma.Actions.Commands.FEP.MTMACTECal.TmaCmdGetMTMACTECalConstantResponse();
                    break;
            }

            if (calibration != null)
            {
                MercuryInstrumentItemBinaryReader.ReadFromBinary(calibration, reader);
                InstrumentResponse = calibration;
            }

            // Version 1 data has no probe type, so ProbeType keeps its existing value.
            if (thisVersion > 1)
            {
                ProbeType = (ProbeTypeEnum) reader.ReadInt32();
            }
        }        
    }
}
