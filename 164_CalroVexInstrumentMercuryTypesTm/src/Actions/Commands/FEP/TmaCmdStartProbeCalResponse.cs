namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    using System;
    using System.IO;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    /// <summary>
    /// Command response for starting probe length cal
    /// </summary>
    public class TmaCmdStartProbeCalResponse :
        MercuryResponse, IMercuryCalibrationBinaryReadableWritable
    {
        #region Class properties and indexes
        private Guid _guid;
        #endregion Header

        #region Response properties

        ///<inheritdoc/>
        public Guid GUID { get => _guid; set { _guid = value; } }

        ///<inheritdoc/>
        public DateTime TimeApplied { get; set; }

        ///<inheritdoc/>
        public CalibrationTypes CalibrationType { get; } = CalibrationTypes.ProbeCal;

        ///<inheritdoc/>
        public bool IsValid { get; } = true;
        #endregion Response properties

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
            // Delegates to the inherited static writer that takes the object.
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
            return "TmaCmdStartProbeCalResponse ";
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

            var data = o as TmaCmdStartProbeCalResponse;

            // The check enforces the matching type before its own fields are copied.
            data.ForAsFailure();

            _guid = data._guid;
            TimeApplied = data.TimeApplied;
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            var ret = new TmaCmdStartProbeCalResponse();
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
