namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Response to command for zero probe length.
    /// </summary>
    public class TmaCmdZeroProbeLengthResponse :
        MercuryResponse
    {
        #region IMercuryBinaryWriteable

        /// <summary>
        /// Reads in the response from the binary stream
        /// </summary>
        /// <param name="reader">The binary reader</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            // No payload follows the base data in this reply.
            base.ReadFromBinary(reader, instrumentVersion);
        }

        #endregion IMercuryBinaryWriteable


        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "TmaCmdZeroProbeLengthResponse ";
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

            var data = o as TmaCmdZeroProbeLengthResponse;

            // There are no fields of its own, so this only enforces the matching type.
            data.ForAsFailure();
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            // The clone is built and then filled through CopyFrom.
            var ret = new TmaCmdZeroProbeLengthResponse();
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
