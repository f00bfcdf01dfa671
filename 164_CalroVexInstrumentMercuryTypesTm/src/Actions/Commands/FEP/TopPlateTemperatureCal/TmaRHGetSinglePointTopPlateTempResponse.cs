namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.TopPlateTemperatureCal
{
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Response carrying the single point offset of the heater thermocouple temperature
    /// </summary>
    public class TmaRHGetSinglePointTopPlateTempResponse :
        MercuryResponse
    {
        #region ResponseProperties
        /// <summary>
        /// Gets or sets the offset
        /// </summary>
        public float ObservedTemp { get; set; }
        #endregion ResponseProperties

        #region IMercuryBinaryWriteable

        /// <summary>
        /// Reads in the response from the binary stream
        /// </summary>
        /// <param name="reader">The binary reader</param>
        /// <param name="instrumentVersion">Instrument version</param>
        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            // The base reader is not called here, unlike the other responses; only the 4-byte
            // float is consumed.
            ObservedTemp = reader.ReadSingle();
        }
        #endregion IMercuryBinaryWriteable

        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"TmaRHGetSinglePointTopPlateTempResponse";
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

            var data = o as TmaRHGetSinglePointTopPlateTempResponse;

            data.ForAsFailure();
            // Only ObservedTemp is carried over beyond the base state.
            this.ObservedTemp = data.ObservedTemp;
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            var ret = new TmaRHGetSinglePointTopPlateTempResponse();
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
