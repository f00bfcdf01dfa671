using System;
using System.IO;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;

namespace CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga
{
    /// <summary>
    /// Implements <see cref="ITgaMagnetCalData"/>.  
    /// </summary>
    public class TgaMagnetCalData : TgaCalData, ITgaMagnetCalData
    {
        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TgaMagnetCalData"/> class.
        /// </summary>
        /// <param name="instrumentService">The TGA instrument.</param>
        /// <param name="testService">The Mercury test service.</param>
        /// <param name="analysisFile">The analysis file.</param>
        public TgaMagnetCalData(ITGAInstrument instrumentService, ITestService testService, IResultsFile analysisFile)
            : base(instrumentService, testService, analysisFile, CalibrationTypes.TGAMagnet)
        {
            // Replaces whatever response the base constructor set up for the TGAMagnet type, so
            // only magnet factors and the GUID set here are kept.
            InstrumentResponse = new TGATransducerGetMagnetCalResponse();
            
            // Both magnet scalars are read without a Contains check, so an analysis file lacking
            // either one makes the indexer fail.
            var sb = ((IHasScalars)analysisFile).ScalarPool.MainBucket;
            ((TGATransducerGetMagnetCalResponse)InstrumentResponse).MagnetTemperatureFactor = sb[ThermalScalarIds.TGAMagnetTemperatureFactor].GetDouble();
            ((TGATransducerGetMagnetCalResponse)InstrumentResponse).MagnetTemperatureAdcOffset = sb[ThermalScalarIds.TGAMagnetTemperatureADCOffset].GetDouble();

            // Repeats the base constructor's GUID step because the response above replaced the one
            // it tagged; the same rule holds, never Guid.Empty.
            Guid guid = Guid.Empty;
            if (((IHasMetadata)analysisFile).Metadata.ContainsKey("procedureGUID"))
            {
                Guid.TryParse(((IHasMetadata)analysisFile).Metadata["procedureGUID"], out guid);
            }

            InstrumentResponse.GUID = (guid != Guid.Empty ? guid : Guid.NewGuid());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TgaMagnetCalData"/> class.
        /// Converts a live instrument result to baseline result.
        /// </summary>
        /// <param name="instrumentService">The TGA instrument.</param>
        /// <param name="testService">The test service (this 'test' is for the entire session).</param>
        public TgaMagnetCalData(ITGAInstrument instrumentService, ITestService testService)
            : base(instrumentService, testService)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TgaMagnetCalData"/> class.
        /// </summary>
        public TgaMagnetCalData()
        {
            // called when loaded from file... fastread will follow
        }

        #endregion Constructors and Destructor

        #region Methods and Implementation of IIsInstrumentCalibrationValues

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
                // The clone is built with the parameterless constructor, so it gets its state only
                // from CopyFrom.
                var theClone = new TgaMagnetCalData();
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
                // TgaCalData.CopyFrom runs first and performs its own checks against TgaCalData;
                // this level then also requires a TgaMagnetCalData.
                base.CopyFrom(o);

                CheckParameter.ForNull(o, null);
                CheckParameter.ForAsFailure(o as TgaMagnetCalData, null);
            }
        }

        #endregion ICloneable Implementation

        #region IFastReadSerializer Implementation

        /// <summary>
        /// A separate type ID from TgaCalData's 13584, so a magnet record is recognised as this
        /// class when read back.
        /// </summary>
        private short ObjectTypeId { get { return 13586; } }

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
            return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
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
            // All content, including the magnet response, is written by TgaCalData's layout inside
            // this class's own record header.
            base.Write(writer, context, entityId);
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            // Mirrors FastWriteContent: the body is read only through the base layout, so the
            // response type comes from the stored calibration type.
            base.Read(reader, log, o);
        }
        #endregion IFastReadSerializer Implementation
        #endregion Methods and Implementation of IIsInstrumentCalibrationValues
    }
}
