namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    /// <summary>
    /// Command to request the single point temperature calibration.
    /// 100671499 - 0x0600200B
    /// </summary>
    public class TmaCmdGetSinglePointTempCal : MercuryCommand
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TmaCmdGetSinglePointTempCal"/> class.
        /// </summary>
        public TmaCmdGetSinglePointTempCal() : base(
               100671499u, InstrumentCommandType.GetProperty, nameof(TmaCmdGetSinglePointTempCal))
        {
        }

        #endregion Constructor

        #region Used by console for debugging.

        /// <summary>
        /// Used for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "TmaCmdGetSinglePointTempCal";
        }

        #endregion Used by console for debugging.

        #region ICloneable

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>        
        /// <returns></returns>
        public override object Clone()
        {
            var ret = new TmaCmdGetSinglePointTempCal();
            // Checked before copying so a type mismatch fails before any state is copied.
            ret.ForMismatchedType(this);
            // A get request has no payload, so only base state is copied.
            ret.CopyFrom(this);
            return ret;
        }

        #endregion ICloneable

    }
}
