using System;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The response to the command that writes the temperature calibration values.
    /// </summary>
    public class TmaCmdSetTempCalResponse : MercuryResponse, IMercuryCalibrationBinaryReadableWritable
    {
        /// <summary>
        /// Construct default response to construct in the command executor.
        /// Read From methods will read from the serial port.
        /// </summary>
        public TmaCmdSetTempCalResponse()
        {
            // dummy default constructor
        }

        private Guid _guid;

        /// <summary>
        /// get instrument GUID
        /// </summary>
        public Guid GUID { get { return _guid; } set { _guid = value; } }

        /// <summary>
        /// see <see cref="ISupportTimeApplied"/>
        /// </summary>
        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// This response always reports temperature_calibration.
        /// </summary>
        public CalibrationTypes CalibrationType => CalibrationTypes.Temperature;

        #region Interface IMercuryCalibration implementation
        public bool IsValid { get { return true; } }
        #endregion

        /// <summary>
        /// WriteToBinary method
        /// </summary>
        /// <param name="writer">binary writer</param>
        /// <param name="instrumentVersion">instrument version</param>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Serialization is delegated to the InstrumentItemBase helper rather than written
            // field by field here.
            InstrumentItemBase.WriteToBinary(this, writer);
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The reply has no payload beyond what the base reads.
            base.ReadFromBinary(reader, instrumentVersion);
        }

        public override string ToString()
        {
            return $"{typeof(TmaCmdSetTempCalResponse).Name} ";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The source type is checked before its own fields are copied.
            var source = o as TmaCmdSetTempCalResponse;
            CheckParameter.ForAsFailure(source);
            GUID = source.GUID;
            TimeApplied = source.TimeApplied;
        }

        public override object Clone()
        {
            var copy = new TmaCmdSetTempCalResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
