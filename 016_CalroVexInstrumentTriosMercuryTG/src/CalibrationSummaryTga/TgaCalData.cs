using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer;
using CalroVex.InstrumentTriosMercuryTGA.CalibrationTransforms;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using MercurySourceTwoGasType = CalroVex.Thermal.Mercury.InstrumentSupport.MercurySourceTwoGasType;

namespace CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga
{
    /// <summary>
    /// Implements <see cref="ITgaCalData"/>.  
    /// </summary>
    /// <seealso cref="CalibrationSummaryBase" />
    /// <seealso cref="ITgaCalData" />
    public class TgaCalData : CalibrationSummaryBase, ITgaCalData
    {
        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TgaCalData"/> class.
        /// </summary>
        /// <param name="instrumentService">The Mercury instrument.</param>
        /// <param name="testService">The Mercury test service.</param>
        /// <param name="analysisFile">The analysis file.</param>
        /// <param name="type">The calibration type.</param>
        public TgaCalData(IMercuryInstrument instrumentService, ITestService testService, IResultsFile analysisFile, CalibrationTypes type)
            : base(instrumentService, testService, analysisFile)
        {
            var sb = ((IHasScalars)analysisFile).ScalarPool.MainBucket;
            Guid guid = Guid.Empty;

            if (type == CalibrationTypes.TGADTA)
            {
                var rsp = new TGACmdGetDtaCalibrationResponse
                {
                    TemperatureTableList = new List<TGADtaTable>()
                };
                // Only the first zone of the analysis file is read; each matrix point becomes one
                // DTA table row, so a file with zero points gives an empty table list rather than
                // no response.
                var matrix = ((IResultsZoneMain)((IResultsFileMain)analysisFile)[0]).Matrix;
                for (int i = 0; i < matrix.PointCount; i++)
                {
                    rsp.TemperatureTableList.Add(new TGADtaTable()
                    {
                        Baseline = matrix.GetFloat(TgaDtaCalTransformation.YVariableGuid, i),
                        Temperature = matrix.GetFloat(TgaDtaCalTransformation.XVariableGuid, i)
                    });
                }
                // Set before the GUID step below, which runs only when a response exists; for
                // other types the response comes from the base constructor or stays null.
                InstrumentResponse = rsp;
            }
            if (InstrumentResponse != null)
            {
                if (((IHasMetadata)analysisFile).Metadata.ContainsKey("procedureGUID"))
                {
                    // A missing or unparsable "procedureGUID" leaves guid as Guid.Empty, which
                    // falls through to a fresh GUID below.
                    Guid.TryParse(((IHasMetadata)analysisFile).Metadata["procedureGUID"], out guid);
                }

                // The stored GUID is never Guid.Empty: the procedure GUID is reused when valid,
                // otherwise a new one is generated, so two loads of a file without one get
                // different IDs.
                InstrumentResponse.GUID = (guid != Guid.Empty ? guid : Guid.NewGuid());
            }

            // A missing gas-source scalar counts as None, which takes the Gas2 branch below, so
            // only an explicit Gas1 selection reads GasType1Id.
            var inputState = sb.Contains(ThermalScalarIds.GasSourceSelection) ? (MercurySampleGasInputState)sb[ThermalScalarIds.GasSourceSelection].GetInt() : MercurySampleGasInputState.None;
            if (inputState == MercurySampleGasInputState.Gas1)
            {
                if (sb.Contains(ThermalScalarIds.GasType1Id))
                {
                    // The stored integer is cast straight to the enum; an out-of-range value is
                    // kept as is, not mapped to Automatic.
                    GasType = (MercurySourceTwoGasType)sb[ThermalScalarIds.GasType1Id].GetInt();
                }
                else GasType = MercurySourceTwoGasType.Automatic;
            }
            else
            {
                if (sb.Contains(ThermalScalarIds.GasType2Id))
                {
                    GasType = (MercurySourceTwoGasType)sb[ThermalScalarIds.GasType2Id].GetInt();
                }
                else GasType = MercurySourceTwoGasType.Automatic;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TgaCalData"/> class.
        /// Converts a live instrument result to baseline result.
        /// </summary>
        /// <param name="instrumentService">The Mercury instrument.</param>
        /// <param name="testService">The Mercury test service.</param>
        public TgaCalData(IMercuryInstrument instrumentService, ITestService testService)
            : base(instrumentService, testService)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TgaCalData"/> class.
        /// Applies the passed baseline data to this instance.
        /// </summary>
        /// <param name="theMercuryInstrument">The Mercury instrument.</param>
        /// <param name="instrumentResponse">The instrument response.</param>
        public TgaCalData(IMercuryInstrument theMercuryInstrument, IMercuryCalibrationBinaryReadableWritable instrumentResponse)
            : base(theMercuryInstrument, instrumentResponse)
        {
            if (instrumentResponse.CalibrationType == CalibrationTypes.CalibrationTgaDta)
            {
                // For any other calibration type the response is left as the base constructor set
                // it; for DTA a response that is not a TGACmdGetDtaCalibrationResponse makes the
                // cast yield null.
                InstrumentResponse = instrumentResponse as TGACmdGetDtaCalibrationResponse;
            }
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="TgaCalData" /> class.
        /// </summary>
        // ReSharper disable once EmptyConstructor
        public TgaCalData()
        {
            // called when loaded from file... fastread will follow
        }

        #endregion Constructors and Destructor

        #region Methods and Implementation of CalibrationSummaryBase

        /// <summary>
        /// Gets the localized type.
        /// </summary>
        /// <value>
        /// The type of the localized.
        /// </value>
        public override string LocalizedType
        {
            get
            {
                // Only temperature calibrations get a localized name; other types show the enum
                // name. Throws if no response has been set.
                return InstrumentResponse.CalibrationType == CalibrationTypes.Temperature ? Resources.TemperatureCalibration : InstrumentResponse.CalibrationType.ToString();
            }
        }

        #region ICloneable Implementation

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            lock (Key)
            {
                // Uses the parameterless constructor so no instrument or file is touched; all
                // state comes from CopyFrom.
                var theClone = new TgaCalData();
                theClone.CopyFrom(this);
                return theClone;
            }
        }

        /// <summary>
        /// Copies the passed object onto this one.
        /// </summary>
        /// <param name="o">The object to copy from.</param>
        /// <precond>object passed not null</precond>
        /// <precond>object passed is of this class</precond>
        /// <postcond>this object is modified</postcond>
        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                // The base copies first, so the null and type checks below run only after the base
                // has already read from o.
                base.CopyFrom(o);

                CheckParameter.ForNull(o, null);
                CheckParameter.ForAsFailure(o as TgaCalData, null);
            }
        }

        #endregion ICloneable Implementation

        #region IFastReadSerializer Implementation

        /// <summary>
        /// Written into every record and checked on read; changing it makes existing files of this
        /// type unreadable.
        /// </summary>
        private short ObjectTypeId { get { return 13584; } }

        private byte Version { get { return 1; } }

        /// <summary>
        /// Writes this instance in fast mode to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="context">the test service</param>
        /// <param name="entityIdToUse"></param>
        /// <param name="elementKeyword"></param>
        /// <returns></returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        /// <summary>
        /// Fast reads the object.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="o">The instrument.</param>
        /// <returns></returns>
        /// <precond>reader is not null</precond>
        /// <precond>reader has access to the Mercury file</precond>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte theVersion;
            int theEntityCount;
            // PreRead validates the type ID and version; on failure nothing is read and the stream
            // position is left to the helper.
            bool success = helper.PreRead(out theVersion, out theEntityCount);
            if (success)
            {
                FastReadContent(reader, log, theVersion, o);
                helper.PostRead();
            }
            return success;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
            // Placeholder kept so the legacy layout stays aligned; the matching ReadInt32 in
            // FastReadContent skips it.
            writer.WriteLegacyFormatOnly(0); // old instrument key
            CalibrationTypes type = InstrumentResponse.CalibrationType;
            // The type is written before the calibration body because the reader needs it to
            // choose which response class to build.
            writer.WriteConstantField(entityId, Fields.CalibrationType, (int)type, CalibrationTypesToKeyword.Mapping[type]);
            var rsp = InstrumentResponse as IMercuryCalibrationWritable;
            if (rsp != null)
            {
                // Responses that are not IMercuryCalibrationWritable write no body and no
                // Calibration field.
                var entId = MercuryInstrumentItemBinaryWriter.Write((IInstrumentItemWritableAndBinaryWritable)rsp, writer);
                writer.WriteField(entityId, Fields.Calibration, entId);
            }
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            base.Read(reader, log, o);
            // Discards the legacy instrument key written as 0 by FastWriteContent; order must
            // match the writer exactly.
            reader.ReadInt32();

            var type = (CalibrationTypes)reader.ReadInt32();
            IMercuryCalibrationWritable rsp = null;
            switch (type)
            {
                case CalibrationTypes.Temperature:
                    rsp = new TGACmdGetTemperatureCalibrationResponse();
                    break;
                case CalibrationTypes.MagnetTemperature:
                    rsp = new TGATransducerGetMagnetCalResponse();
                    break;
                case CalibrationTypes.CalibrationTgaDta:
                    rsp = new TGACmdGetDtaCalibrationResponse();
                    break;
                // An unknown type leaves rsp null, so no body is read and InstrumentResponse keeps
                // whatever it held; in release builds this passes silently.
                default:
                    Debug.Assert(false);
                    break;
            }

            if (rsp != null)
            {
                // The body is read directly after the type; it has to be a type the writer could
                // also write, or the stream falls out of step.
                MercuryInstrumentItemBinaryReader.ReadFromBinary((IInstrumentItemBinaryReadable)rsp, reader);
                InstrumentResponse = (IMercuryCalibrationBinaryReadableWritable)rsp;
            }
        }
        #endregion IFastReadSerializer Implementation
        #endregion Methods and Implementation of CalibrationSummaryBase
    }
}
