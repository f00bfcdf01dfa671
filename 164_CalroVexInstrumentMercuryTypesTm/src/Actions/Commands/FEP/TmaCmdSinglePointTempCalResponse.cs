namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    using System;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Response to command for setting single point temperature calibration.
    /// </summary>
    public class TmaCmdSinglePointTempCalResponse :
        MercuryResponse, IMercuryCalibrationBinaryReadableWritable
    {
        #region Properties

        #region GUID

        ///<inheritdoc/>
        public Guid GUID { get; set; }

        #endregion GUID

        #region TimeApplied

        ///<inheritdoc/>
        public DateTime TimeApplied { get; set; }

        #endregion TimeApplied

        #region CalibrationType

        ///<inheritdoc/>
        public CalibrationTypes CalibrationType { get; } = CalibrationTypes.Temperature;

        #endregion CalibrationType

        #region IsValid

        ///<inheritdoc/>
        public bool IsValid { get; } = true;

        #endregion IsValid

        #endregion Properties

        #region IMercuryBinaryWriteable

        /// <summary>
        /// Reads in the response from the binary stream
        /// </summary>
        /// <param name="reader">The binary reader</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            // The reply carries no payload beyond what the base class reads.
            base.ReadFromBinary(reader, instrumentVersion);
        }

        /// <summary>
        /// Writes the response to a specified binary stream
        /// </summary>
        /// <param name="writer">Writer to use</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            // Delegates to the inherited static writer that takes the object; this overload only
            // adapts the interface signature.
            WriteToBinary(this, writer);
        }

        #endregion IMercuryBinaryWriteable

        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "TmaCmdSinglePointTempCalResponse ";
        }

        #endregion Used by console for debugging.

        #region ICloneable

        /// <summary>
        /// Copies the item from another class instance.
        /// </summary>
        /// <param name="o">data to copy</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            o.ForNull();

            var data = o as TmaCmdSinglePointTempCalResponse;

            // The check enforces the matching type before its own fields are copied.
            data.ForAsFailure();

            GUID = data.GUID;
            TimeApplied = data.TimeApplied;
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            var ret = new TmaCmdSinglePointTempCalResponse();
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
